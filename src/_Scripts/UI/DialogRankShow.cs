/*
 * Plays the leaderboard movement after a league match. Set builds the table with the player at
 * oldRank and records each rank's table position in indexArry. It then scrolls to where the player
 * will end up and calls StartAnim, which springs the rows from nowRank to oldRank into each
 * other's places. One second later, Finish tells every row in itemList to update from oldRank to
 * nowRank. The action, win flag and scores passed to Set are used only on close, to reopen the
 * league mode dialog.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankShow : UIDialog
    {
        public UILabel labelTime;
        public UIVTable table;

        private GameObject prefab0;
        private GameObject prefab1;
        private GameObject prefab2;
        
        private int leagueLevel;
        private int oldRank, nowRank;

        private int[] flag;
        private int[] icon;
        private int[] aiName;
        
        private int[] indexArry;

        private GameObject[] objArry;
        
        private LeagueConfig config;

        private Action _action;

        private bool _isWin;
        private int _score0, _score1;

        private int animIndex;
        
        public void Set(Action action, bool isWin,int score0,int score1)
        {
            Platform.ShowAdsBanner();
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

            _action = action;
            _isWin = isWin;
            _score0 = score0;
            _score1 = score1;
            
            
            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
            
            prefab0 = Resources.Load("UI/Item/RankLeague") as GameObject;

            prefab1 = Resources.Load("UI/Item/RankZone") as GameObject;

            prefab2 = Resources.Load("UI/Item/RankLeague1") as GameObject;
            
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            
            config = CsvUtils.GetLeagueConfig(leagueLevel);
            
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            // The table is built at the previous rank so the animation can move the player up from
            // there. nowRank chooses the player's reward and the scroll target.
            oldRank = GameManager.Instance.fakeRankManager.oldRank;

            int index = 0;
            // Holds one entry per rank: indexArry[rank - 1] is that row's table position, counting
            // any separators added before it.
            indexArry = new int[HelpUtil.leagueNum + 1];
            
            for (int i = 1; i <= HelpUtil.leagueNum + 1; ++i)
            {
                if (oldRank == i)
                {
                    indexArry[i - 1] = index;
                    AddPlayer(index);
                    index++;
                }
                else
                {
                    indexArry[i - 1] = index;
                    AddItem(i, index);
                    index++;
                }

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

            // Scrolling targets the player's final position rather than the oldRank row.
            playerIndex = GetFinalIndex();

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

            StartAnim();
            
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
        
        private int playerIndex = 0;
        
        //添加玩家自己
        private void AddPlayer(int itemId)
        {
            GameObject go = Instantiate(prefab2);
            if (go != null)
            {
                RankLeague rankLeague = go.GetComponent<RankLeague>();
                // Rows are added in rank order, the player included, which is the order Finish
                // walks.
                itemList.Add(rankLeague);
                
                int inventoryId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                int starNum = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                // The row shows oldRank but carries the reward for nowRank.
                rankLeague.Set(oldRank, "玩家", 0, 6 + inventoryId, starNum, CsvUtils.GetLeagueReward(leagueLevel, nowRank), false);

                table.AddItem(go, itemId);
            }
        }
        
        private void AddItem(int rank, int itemId)
        {
            GameObject go = Instantiate(prefab0);
            if (go != null)
            {
                RankLeague rankLeague = go.GetComponent<RankLeague>();
                itemList.Add(rankLeague);
                int aiIndex = rank;
                // AI slots skip the player's old rank. With oldRank 4, rank 3 reads slot 2 and
                // rank 6 reads slot 4.
                if (rank > oldRank)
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

        private List<RankLeague> itemList = new List<RankLeague>();
        
        //开始动画
        private void StartAnim()
        {
            int i = 0;
            // Counts the rows from nowRank through oldRank inclusive, so this relies on nowRank
            // being no greater than oldRank. An unchanged rank gives one row, sprung onto its own
            // place.
            int count = oldRank - nowRank + 1;
            
            GameObject[] objArry = new GameObject[count];
            Vector3[] posArry = new Vector3[count];
            
            //获取执行动画的对象信息。
            for (int j = nowRank; j <= oldRank; ++j)
            {
                objArry[i] = table.GetItemInstance(indexArry[j - 1]);
                posArry[i] = objArry[i].transform.localPosition;
                i++;
            }

            for (i = 0; i < count; ++i)
            {
                // Each row springs to the next row's position, and the last one wraps to the
                // first. With nowRank 2 and oldRank 4, ranks 2 and 3 move to the old places of 3
                // and 4, while the player row at 4 rises to rank 2's place.
                SpringPosition.Begin(objArry[i], posArry[(i + 1) % count], 5f);
            }
            
            // Finish is called by name one second after the springs start, so it must keep that
            // exact name.
            Invoke("Finish", 1f);
            
        }

        private void Finish()
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                itemList[i].UpdateRank(oldRank, nowRank);
            }
        }

        /// <summary>
        /// Repeats the counting of the build loop without adding items: one step per rank plus one
        /// per separator. It returns the position where the nowRank row sits. With promotionZone 3
        /// and nowRank 5, ranks 1 to 3 take items 0 to 2, the separator takes 3 and rank 4 takes 4,
        /// so the result is 5. For the last rank, the loop ends with index already at that row.
        /// </summary>
        private int GetFinalIndex()
        {
            int index = 0;
            for (int i = 1; i < HelpUtil.leagueNum + 1; ++i)
            {
                if (nowRank == i)
                {
                    return index;
                }

                index++;

                if (i == config.promotionZone)
                {
                    index++;
                }
                else if (i != (HelpUtil.leagueNum + 1) &&
                         i == config.promotionZone + config.relegationZone)
                {
                    index++;
                }
            }

            return index;
        }

        public override void CloseAction()
        {
            // When both scores are -1 there is no match result to pass on, so only the base close
            // runs.
            if (_score0 != -1 || _score1 != -1)
            {
                ShellManager.Instance.ShowDialogLeagueMode(_action, _isWin, _score0, _score1);
            }
            
            base.CloseAction();
        }
    }
}
