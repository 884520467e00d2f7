/*
 * Fills one entry of a ranking list from a RankNode, or turns it into a footer label.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
    public UILabel labelRank;
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelScore;
    public UILabel labalPos;
    public UITexture bg;

    public Texture tex0;
    public Texture tex1;

    public void Set(int num, RankNode node,bool isTop100 = false)
    {
        // num is zero-based, and slot 100 outside top-100 mode shows node.id followed by "
        // Positions" and hides the normal row.
        if (num == 100 && !isTop100)
        {
            labalPos.text = node.id + " Positions";
            bg.gameObject.SetActive(false);
            labalPos.gameObject.SetActive(true);
            return;
        }
        bg.gameObject.SetActive(true);
        if (labalPos != null)
        {
            labalPos.gameObject.SetActive(false);
        }

        // The shown rank is one-based, so num 0 displays "1".
        num += 1;

        // The row is highlighted when the node id matches the saved first-place id.
        if (node.id == LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0))
        {
            bg.mainTexture = tex0;
        }
        else
        {
            bg.mainTexture = tex1;
        }
        labelRank.gameObject.SetActive(true);
        labelRank.text = num.ToString();
        labelName.text = GameManager.Instance.fakeRankManager.GetNameById(node.id);
        
        // Negative scores are displayed as 0.
        if(node.score < 0)
        {
            labelScore.text = "0";
        }
        else
        {
            labelScore.text = node.score.ToString();
        }
        
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(node.id);
    }

    /// <summary>
    /// Rewrites only the shown rank, leaving the rest of the row unchanged.
    /// </summary>
    public void ChangeRank(int num)
    {
        labelRank.text = num.ToString();
    }
}
