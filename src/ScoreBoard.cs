/*
 * Each frame, writes the team id of actorList[5] into the label after "Diff: ".
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
    public UILabel label;

    void Update()
    {
        label.text = "Diff: " + GameManager.Instance.actorList[5].teamId.ToString();
    }
}
