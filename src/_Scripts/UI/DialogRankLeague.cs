/*
 * Builds the league leaderboard dialog: a countdown label, the league logo and name, and a
 * scrolling table with one row per rank. Set reads the stored AI name, flag and icon arrays and
 * the league level. It then walks the ranks in order, adding the player's row at the rank
 * fakeRankManager reports, an AI row at every other rank, and separator rows after the promotion
 * and relegation boundaries. A running index gives each added item its table position, and the
 * player's position picks the initial scroll before ClampTable runs shortly after.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankLeague : UIDialog
    {
        public UISprite spriteLogo;
        public UIVTable table;
        
        public UILabel labelTime;
        public UILabel labelName;

        private GameObject prefab0;
        private GameObject prefab1;
        private GameObject prefab2;

        private int leagueLevel;
        private int nowRank;

        private int[] flag;
        private int[] icon;
        private int[] aiName;

        private int playerIndex;
        public void Set()
        {
            // Integer division by leagueRefreshTime puts both tick counts into refresh periods. If
            // the stored time is in a different period, the countdown shows zero. Otherwise the
            // hours are the ticks left in the period divided by hourTime, and the minutes are the
            // ticks left in the current hour divided by minTime, both truncated.
            if (LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime) / HelpUtil.leagueRefreshTime !=
                DateTime.Now.Ticks / HelpUtil.leagueRefreshTime)
            {
                labelTime.text = "00h00m";
            }
            else
            {
                int hour = (int)((HelpUtil.leagueRefreshTime - DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
                int min = (int)((HelpUtil.hourTime - DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
                // In the "00m" format the m is kept as a literal, which gives text such as 07h05m.
                labelTime.text = hour.ToString("00") + "h" + min.ToString("00m");
            }

            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
            
            prefab0 = Resources.Load("UI/Item/RankLeague") as GameObject;

            prefab1 = Resources.Load("UI/Item/RankZone") as GameObject;

            prefab2 = Resources.Load("UI/Item/RankLeague1") as GameObject;
            
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            
            // The logo helpers take a zero-based level. MakePixelPerfect resets the sprite size
            // before 0.4 is added to the per-level scale.
            HelpUtil.GetRankLogoName(spriteLogo, leagueLevel - 1);
            spriteLogo.MakePixelPerfect();
            spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale(leagueLevel - 1) + 0.4f) * Vector3.one;
            
            LeagueConfig config = CsvUtils.GetLeagueConfig(leagueLevel);
            labelName.text = config.stepName + " League";

            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();

            int index = 0;
            
            // There are leagueNum + 1 ranks: leagueNum AI rows plus the player. Each separator
            // takes a table position, so it shifts every later row down by one.
            for (int i = 1; i <= HelpUtil.leagueNum + 1; ++i)
            {
                if (nowRank == i)
                {
                    AddPlayer(index);
                    index++;
                }
                else
                {
                    AddItem(i, index);
                    index++;
                }

                // With promotionZone 3 and relegationZone 10, separators follow rank 3 and rank
                // 13. The second separator is skipped when that sum lands on the last rank.
                if (i == config.promotionZone)
                {
                    AddZone(true, index);
                    index++;
                }
                else if (i != (HelpUtil.leagueNum + 1) &&
                         i == config.promotionZone + config.relegationZone)
                {
                    AddZone(false, index);
                    index++;
                }
            }

            // Here index equals the item count. A player within four items of the end scrolls the
            // table to the bottom, and one among the first five items scrolls it to the top. Any
            // other player scrolls to playerIndex - 4, for example 6 for a player at item 10.
            if (index - playerIndex <= 4)
            {
                table.ScrollToBottom();
            }else if (playerIndex <= 4)
            {
                table.SetScrollY(0);
            }
            else
            {
                table.SetScrollY(playerIndex - 4);
            }
            // Invoke finds the method by its name, so ClampTable must keep that exact name.
            Invoke("ClampTable", 0.1f);
        }
        
        

        private void ClampTable()
        {
            table.ClampTable();
        }

        private void AddZone(bool isUp, int itemId)
        {
            GameObject go = Instantiate(prefab1);
            if (go != null)
            {
                go.GetComponent<RankZone>().Set(isUp);
                table.AddItem(go, itemId);
            }
        }
        
        //添加玩家自己
        private void AddPlayer(int itemId)
        {
            // Records the player's table position for the scroll choice in Set, and sets both
            // sticky flags, which AI rows never set. The icon is 6 past the role inventory id, and
            // the reward is looked up for nowRank.
            GameObject go = Instantiate(prefab2);
            if (go != null)
            {
                playerIndex = itemId;
                var tableItem = go.GetComponent<UIVTableItem>();
                tableItem.StickToTop = true;
                tableItem.StickToBottom = true;
                
                RankLeague rankLeague = go.GetComponent<RankLeague>();
                int inventoryId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                int starNum = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                rankLeague.Set(nowRank, "玩家", 0, 6 + inventoryId, starNum, CsvUtils.GetLeagueReward(leagueLevel, nowRank), false);

                table.AddItem(go, itemId);
            }
        }
        
        private void AddItem(int rank, int itemId)
        {
            GameObject go = Instantiate(prefab0);
            if (go != null)
            {
                RankLeague rankLeague = go.GetComponent<RankLeague>();
                // The AI arrays exclude the player, so ranks after the player's are shifted down
                // one slot. With nowRank 3, rank 2 reads slot 1 and rank 5 reads slot 3.
                // GetCurrentLeagueScore takes the slot number plus one.
                int aiIndex = rank;
                if (rank > nowRank)
                {
                    aiIndex--;
                }

                aiIndex--;
                string name = GameManager.Instance.fakeRankManager.GetNameById(aiName[aiIndex]);
                int starNum = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(aiIndex + 1);
                rankLeague.Set(rank, name, flag[aiIndex], icon[aiIndex], starNum, CsvUtils.GetLeagueReward(leagueLevel, rank), false);
                table.AddItem(go, itemId);
            }
        }

        public override void CloseAction()
        {
            Close();
        }

        public void ViewAction()
        {
            ShellManager.Instance.ShowDialogInfo1();
        }
    }
}
