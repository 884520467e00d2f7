/*
 * Builds a combined league view in one scrolling table. It holds headers for each level from 7
 * down to the current one, then the current league's ranking, then headers for each lower level.
 * Set fills the countdown label, loads the stored AI name, flag and icon arrays and three prefabs,
 * and adds the items in that order. A single running index gives each item its table position. The
 * player's position picks the initial scroll, and ClampTable runs after a short Invoke delay.
 * There are no separator rows, and the player row uses the same prefab as the AI rows.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankLeagueNew : UIDialog
    {
        public UIVTable table;
        public UILabel labelTime;

        private GameObject prefab0;
        private GameObject prefabLong;
        private GameObject prefabShort;

        private int leagueLevel;
        private int nowRank;

        private int[] flag;
        private int[] icon;
        private int[] aiName;

        private int playerIndex;
        public void Set()
        {
            // The countdown shows zero once the stored time falls in an earlier refresh period.
            // Otherwise it shows the hours until the period ends and the minutes until the next
            // whole hour.
            if (LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime) / HelpUtil.leagueRefreshTime !=
                DateTime.Now.Ticks / HelpUtil.leagueRefreshTime)
            {
                labelTime.text = "00h00m";
            }
            else
            {
                int hour = (int)((HelpUtil.leagueRefreshTime - DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
                int min = (int)((HelpUtil.hourTime - DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
                labelTime.text = hour.ToString("00") + "h" + min.ToString("00m");
            }

            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
            
            prefab0 = Resources.Load("UI/Item/RankLeagueNew") as GameObject;
            prefabLong = Resources.Load("UI/Item/RankLeagueLevelLong") as GameObject;
            prefabShort = Resources.Load("UI/Item/RankLeagueLevelShort") as GameObject;
            
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            
            int index = 0;
            // The current level gets the long header. With leagueLevel 5 this adds short 7, short
            // 6 and long 5 at items 0 to 2, so the ranking starts at item 3.
            for (int i = 7; i >= leagueLevel; --i)
            {
                if (i == leagueLevel)
                {
                    AddLong(i, index);
                }
                else
                {
                    AddShort(i, index);
                }

                index++;
            }
            
            // Adds leagueNumNew + 1 rows: the player at nowRank and AI rows elsewhere. The AI
            // arrays are therefore read at slots up to leagueNumNew - 1.
            for (int i = 1; i <= HelpUtil.leagueNumNew + 1; ++i)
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
            }
            
            // Continuing the leagueLevel 5 example, short headers 4, 3, 2 and 1 follow the
            // ranking.
            for (int i = leagueLevel - 1; i >= 1; --i)
            {
                AddShort(i, index);
                index++;
            }

            // Header items count toward playerIndex. A player at rank 1 of level 5 sits at item 3,
            // which is among the first five items, so the view starts at the top.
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
            Invoke("ClampTable", 0.1f);
        }
        
        private void ClampTable()
        {
            table.ClampTable();
        }
        

        private void AddPlayer(int itemId)
        {
            GameObject go = Instantiate(prefab0);
            if (go != null)
            {
                // Stored so that Set can choose the scroll position once the whole list is built.
                playerIndex = itemId;
                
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
                // Rank-to-slot mapping that skips the player's rank. With nowRank 4, rank 6 reads
                // slot 4 and rank 1 reads slot 0.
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
        
        private void AddLong(int index, int itemId)
        {
            GameObject go = Instantiate(prefabLong);
            if (go != null)
            {
                // RankLeagueLevel takes a zero-based level, hence index - 1. AddShort does the
                // same with the short prefab.
                go.GetComponent<RankLeagueLevel>().Set(index - 1);

                table.AddItem(go, itemId);
            }
        }
        
        private void AddShort(int index, int itemId)
        {
            GameObject go = Instantiate(prefabShort);
            if (go != null)
            {
                go.GetComponent<RankLeagueLevel>().Set(index - 1);

                table.AddItem(go, itemId);
            }
        }

        public override void CloseAction()
        {
            Close();
        }

    }
}
