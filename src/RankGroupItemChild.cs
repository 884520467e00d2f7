/*
 * Fills one leaderboard row with rank, name, icons, stars and reward. A row named with the
 * sentinel "玩家" is drawn from the player's saved name, role and flag on a highlighted background.
 * Other rows alternate between two backgrounds.
 */
using UnityEngine;

public class RankGroupItemChild : MonoBehaviour
{
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;
    public UILabel labelMoney;
    public UITexture bg;

    /// <summary>
    /// Needs three textures: the player highlight, even ranks and odd ranks.
    /// </summary>
    public Texture[] tex;

    int _rank = 0;
    bool isPlayer = false;

    public void Set(int rank, string name, int flagNum, int roleNum, int starNum, int rewardNum)
    {
        _rank = rank;
        labelNum.text = rank.ToString();
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();
        labelMoney.text = rewardNum.ToString();
        // The passed roleNum and flagNum are replaced for the player row.
        if(name == "玩家")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
            spriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            isPlayer = true;
            bg.mainTexture = tex[0];
        }
        else
        {
            // Even ranks use tex[1] and odd ranks tex[2], giving striped rows.
            if (rank % 2 == 0)
            {
                bg.mainTexture = tex[1];
            }
            else
            {
                bg.mainTexture = tex[2];
            }
        }
    }

}
