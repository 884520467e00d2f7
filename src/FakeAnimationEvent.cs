/*
 * Gives an empty HandleClip receiver, so calling it does nothing.
 */
using UnityEngine;

public class FakeAnimationEvent : MonoBehaviour
{
    public void HandleClip()
    {
    }

}
