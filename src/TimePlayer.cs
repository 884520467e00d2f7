/*
 * Fills one bracket row of the timed mode for round num: the two role icons, the two rank badges,
 * and either the stored score or a vs marker.
 */
using _Scripts.CsvData;
using _Scripts.UI._UIBase;
using UnityEngine;

public class TimePlayer : MonoBehaviour
{
    public UILabel labelScore;
    public UISprite spriteIcon0;
    public UISprite spriteIcon1;
    public UISprite spriteRank0;
    public UISprite spriteRank1;

    /// <summary>
    /// isHidden hides the whole row, but its fields are still filled. isSp hides the score label.
    /// Otherwise the Spritevs child is hidden and the stored player : enemy score for round num is
    /// shown, for example 5 : 3.
    /// </summary>
    public void Set(int num, bool isHidden, bool isSp = false)
    {
        if (isHidden)
        {
            gameObject.SetActive(false);
        }
        if (isSp)
        {
            labelScore.gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Spritevs").gameObject.SetActive(false);
            labelScore.text = GameManager.Instance.modeManager.timeModePlayerScore[num] + " : " + GameManager.Instance.modeManager.timeModeEnemyScore[num];
        }

        spriteIcon0.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);

        spriteIcon1.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.modeManager.timeModeRole[num]);

        float scale = 0.25f;
        // Rank ids start at 1 and come in groups of three, and index is the group: ids 1 to 3 give
        // 0 and ids 4 to 6 give 1. The badge sprite and its scale depend only on the group.
        int index = (GameManager.Instance.rankData.id - 1) / 3;
        HelpUtil.GetRankLogoName(spriteRank0, index);
        spriteRank0.MakePixelPerfect();

        scale = HelpUtil.GetRankLogoScale(index);
        spriteRank0.transform.localScale = new Vector3(scale, scale, scale);

        // The opponent's badge uses the mode's own rank value, grouped the same way.
        int value = GameManager.Instance.modeManager.GetTimeModeRank();
        int index1 = (value - 1) / 3;
        HelpUtil.GetRankLogoName(spriteRank1, index1);
        spriteRank1.MakePixelPerfect();

        scale = HelpUtil.GetRankLogoScale(index1);
        spriteRank1.transform.localScale = new Vector3(scale, scale, scale);
    }
}
