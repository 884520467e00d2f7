/*
 * Plays the dribble sound each time HandleClip is invoked.
 */
using UnityEngine;

public class GetAnimationEvent : MonoBehaviour {

    public void HandleClip()//音频
    {
        AudioManager.Instance.PlaySound(SoundIds.Game_dribble);
    }
}
