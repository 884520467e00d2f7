/*
 * Builds a ten-row leaderboard panel for one league tier and fills it on demand. Awake spawns the
 * rows once. For the player's own tier, Set merges the player into the stored opponents. For other
 * tiers, it asks the rank manager for generated entries.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RankGroupItem : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    RankGroupItemChild[] arry;

    /// <summary>
    /// Vertical spacing between rows in local units.
    /// </summary>
    int h = 80;

    void Awake()
    {
        GameObject obj = Resources.Load("UI/Item/RankGroupItemChild") as GameObject;

        arry = new RankGroupItemChild[10];

        for(int i = 0; i < 10; i++)
        {
            GameObject childObj = GameObject.Instantiate(obj);
            childObj.transform.parent = transform;
            childObj.transform.localScale = Vector3.one;
            // Rows run from top to bottom: i = 0 sits at y 320 and i = 9 at y -400.
            childObj.transform.localPosition = new Vector3(0, (5 - i) * h - 80, 0);

            arry[i] = childObj.GetComponent<RankGroupItemChild>();
        }
    }

    public void Set(int index)
    {
        int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        int playerRank = GameManager.Instance.fakeRankManager.GetLeagueRank();

        // The incoming index counts down from the top tier, and 7 - index turns it into a league
        // level, so 0 becomes 7 and 6 becomes 1.
        index = 7 - index;
        labelName.text = CsvUtils.GetLeagueConfigNew(index).stepName;
        // The logo lookup is zero-based, hence index - 1.
        spriteIcon.spriteName = HelpUtil.GetRankLogoNameInDialog(index - 1);
        spriteIcon.MakePixelPerfect();

        // Only the player's current tier mixes in the player and the stored opponent arrays.
        if (index == leagueLevel)
        {
            int[] arryName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            int[] arryFlag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            int[] arryIcon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);

            for (int i = 0; i < 10; i++)
            {
                string _name = string.Empty;
                int _exp = 0;
                // playerRank is 1-based, so row i holds rank i + 1.
                if (i + 1 == playerRank)
                {
                    _name = "玩家";
                    int _iconId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                    int _score = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                    // The player row passes the sentinel name, so the child swaps in the saved
                    // name, icon and flag. The icon argument here is offset by 6.
                    arry[i].Set(playerRank, "玩家", 0, 6 + _iconId, _score, CsvUtils.GetLeagueReward(leagueLevel, playerRank));
                }
                else
                {
                    // k maps a row to the opponent arrays, which skip the player's slot. With
                    // playerRank 3, rows 0 and 1 read k 0 and 1, row 2 is the player, and row 3
                    // reads k 2, so the arrays need nine entries.
                    int j = i + 1;
                    int k = j;
                    if(i + 1 > playerRank)
                    {
                        k -= 1;
                    }
                    k -= 1;
                    _name = GameManager.Instance.fakeRankManager.GetNameById(arryName[k]);
                    _exp = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(k + 1);
                    arry[i].Set(j, _name, arryFlag[k], arryIcon[k], _exp, CsvUtils.GetLeagueReward(leagueLevel, j));
                }
            }
        }
        else
        {
            // Other tiers are generated per tier and row, and the reward table is read for that
            // tier rather than the player's level.
            for (int i = 0; i < 10; i++)
            {
                int rank = i + 1;
                int exp = GameManager.Instance.fakeRankManager.GetOtherLeagueScore(index, rank);
                string fakeName = GameManager.Instance.fakeRankManager.GetFakeName(index, i);
                int flag = GameManager.Instance.fakeRankManager.GetFakeFlag(index, i);
                int icon = GameManager.Instance.fakeRankManager.GetFakeIcon(index, i);

                arry[i].Set(rank, fakeName, flag, icon, exp, CsvUtils.GetLeagueReward(index, rank));
            }
        }
        
    }
}
