/*
 * Shows one row of the league table and renumbers it when the player climbs. Set fills the row and
 * remembers its rank, and UpdateRank later shifts the labels of rows between the old and new
 * player rank. The player row polls a shared flag each frame to toggle its top background.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RankLeague : MonoBehaviour
{
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;
    public UILabel labelMoney;
    public UITexture bg;

    public Texture tex0;
    public Texture tex1;

    public GameObject topBg;

    /// <summary>
    /// This is the rank from Set. UpdateRank changes only the label, so later calls still compare
    /// against this value.
    /// </summary>
    int _rank = 0;
    bool isPlayer = false;
    bool _isShowNew = false;

    /// <summary>
    /// flagNum:国旗编号
    /// </summary>
    public void Set(int rank, string name, int flagNum, int roleNum, int starNum,int rewardNum,bool isShowNew = false)
    {
        _rank = rank;
        _isShowNew = isShowNew;
        // isShowNew rows start at "1" whatever their rank.
        if (!isShowNew)
        {
            labelNum.text = rank.ToString();
        }
        else
        {
            labelNum.text = "1";
        }
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();
        labelMoney.text = rewardNum.ToString();
        // The player row keeps the icon derived from roleNum; only the name and flag come from
        // saved data.
        if (name == "玩家")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            isPlayer = true;
            bg.mainTexture = tex0;
        }
        else
        {
            bg.mainTexture = tex1;
        }
    }

    public void UpdateRank(int oldRank, int newRank)
    {
        // Rows from newRank to oldRank are affected. With oldRank 5 and newRank 2, the row at 5
        // shows 2, rows 2 to 4 show 3 to 5, and rows outside the range keep their labels.
        if(_rank >= newRank && _rank <= oldRank)
        {
            if(_rank == oldRank)
            {
                labelNum.text = newRank.ToString();
            }
            else
            {
                labelNum.text = (_rank + 1).ToString();
            }
        }

        // A new row shows zero stars and the reward for newRank at the saved league level.
        if (_isShowNew)
        {
            labelStar.text = "0";
            int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            labelMoney.text = CsvUtils.GetLeagueReward(leagueLevel, newRank).ToString();
        }
    }

    void Update()
    {
        // Only the player row follows GameManager.Instance.isTop.
        if (isPlayer)
        {
            SetTop(GameManager.Instance.isTop);
        }
    }

    public void SetTop(bool flag)
    {
        if(topBg != null)
        {
            // SetActive runs only when the state changes, even though this is polled every frame.
            if(topBg.activeSelf != flag)
            {
                topBg.SetActive(flag);
            }
        }
    }
}
