/*
 * Renders one row of a league result list. Set fills the row and marks the player by the sentinel
 * name. UpdateRank rewrites the rank label and refreshes the player's stars from saved data, and
 * AddDepth lifts the row's widgets.
 */
using UnityEngine;

public class RankLeagueResult : MonoBehaviour
{
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;
    public UITexture bg;

    public Texture tex0;
    public Texture tex1;

    int _rank = 0;
    bool isPlayer = false;

    /// <summary>
    /// flagNum:国旗编号
    /// </summary>
    public void Set(int rank, string name, int flagNum, int roleNum, int starNum)
    {
        _rank = rank;
        labelNum.text = rank.ToString();
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();
        // The player row takes its saved name, flag and role icon instead of the passed values.
        if (name == "玩家")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            spriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
            isPlayer = true;
            bg.mainTexture = tex0;
        }
        else
        {
            bg.mainTexture = tex1;
        }
    }

    /// <summary>
    /// Sets the label directly and leaves _rank unchanged.
    /// </summary>
    public void UpdateRank(int newRank)
    {
        labelNum.text = newRank.ToString();
        if (isPlayer)
        {
            // Stars come from the saved LeagueExp, not from the value given to Set.
            labelStar.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();
        }
    }

    public void AddDepth()
    {
        // This includes widgets on this object itself; inactive children are not returned by
        // default.
        UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>();
        for(int i=0;i<widgets.Length;i++)
        {
            // The change is additive, so each call adds another 100.
            widgets[i].depth += 100;
        }
    }
}
