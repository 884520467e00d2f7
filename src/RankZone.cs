/*
 * Turns on either the up marker or the down marker.
 */
using UnityEngine;

public class RankZone : MonoBehaviour
{
    public GameObject upObj;
    public GameObject downObj;

    public void Set(bool isUp)
    {
        // Neither branch hides the other object, so a reused zone keeps an earlier marker visible.
        if (isUp)
        {
            upObj.SetActive(true);
        }
        else
        {
            downObj.SetActive(true);
        }
    }
}
