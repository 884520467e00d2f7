/*
 * Builds the end-of-match league standings list and animates the player's row climbing from its
 * old rank to its new one. Set reads the league level and both ranks, fills the vertical table
 * with level header rows and one row per rank, and records in indexArry which table row holds each
 * rank. It then scrolls so the player's destination is in view and starts the animation. StartAnim
 * springs each affected row into the next one's slot, and Finish, run one second later, tells
 * every rank row to refresh its number. When the player reaches rank 1 below level 7, the league
 * is advanced first, and CloseAction hands the match result on to a reward dialog.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using DG.Tweening;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRankShowNew : _UIBase.UIDialog
    {
        public _UIBase.UIVTable table;
        private GameObject prefab0, prefabLong, prefabShort;
        private int leagueLevel;
        private int oldRank;
        private int nowRank;
        /// <summary>
        /// Only player and AI rank rows are collected here, not level headers, so Finish updates
        /// rank rows alone.
        /// </summary>
        private List<RankLeague> itemList = new List<RankLeague>();
        /// <summary>
        /// indexArry maps a zero-based rank to its table row; in the promoted layout it has two
        /// extra slots, the previous level's header and then the player.
        /// </summary>
        private int[] flag, icon,aiName,indexArry;
        private GameObject[] objArry;
        private LeagueConfig config;
        private Action _action;
        private bool _isWin;
        private int _score0;
        private int _score1;
        private bool isUpgradeLevel;
        private int oldStarNum;
        private int oldRewardNum;
        private int playerIndex;
        private int animIndex;
        public void Set(Action action, bool isWin, int score0, int score1)
        {
            Platform.ShowAdsBanner();
            _action = action;
            _isWin = isWin;
            _score0 = score0;
            _score1 = score1;
            
            prefab0 = Resources.Load("UI/Item/RankLeague") as GameObject;
            prefabLong = Resources.Load("UI/Item/RankLeagueLevelLong") as GameObject;
            prefabShort = Resources.Load("UI/Item/RankLeagueLevelShort") as GameObject;
            
            // Level defaults to 1 when unset; headers are listed from 7 down, so 7 acts as the top
            // level.
            leagueLevel =  LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            
            nowRank =  GameManager.Instance.fakeRankManager.GetLeagueRank();
            oldRank = GameManager.Instance.fakeRankManager.oldRank;

            var index = 0;
            // Rank 1 below level 7 promotes the player: the old star count and rank-1 reward are
            // captured before InitNewLeague moves the stored league data on, so the player's row
            // can still show them.
            if (leagueLevel != 7 && nowRank == 1)
            {
                isUpgradeLevel = true;
                oldStarNum =  LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 1);
                oldRewardNum = CsvUtils.GetLeagueReward(leagueLevel,1);
                GameManager.Instance.fakeRankManager.InitNewLeague();
                // 参数初始化
                leagueLevel =  LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            
                nowRank =  GameManager.Instance.fakeRankManager.GetLeagueRank();
                // oldRank is pushed past every AI rank so the player starts below the new league's
                // list and climbs into it; with leagueNumNew 10, oldRank becomes 12, matching the
                // last indexArry slot.
                oldRank = HelpUtil.leagueNumNew + 2;
                aiName =  LocalDataManager.GetIntArray(LocalDataType.LeagueName);
                flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
                icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
                // Headers run from level 7 down to the current level, the current one drawn long;
                // at level 5 that gives short 7, short 6, long 5.
                for (int i = 7; i >= leagueLevel; i--)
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

                indexArry = new int[HelpUtil.leagueNumNew + 2];
                
                for (int i = 1; i <= HelpUtil.leagueNumNew; i++)
                {
                    indexArry[i - 1] = index;
                    AddItem(i, index);
                    index++;
                }

                // The slot after the AI ranks holds the old level's header so it takes part in the
                // climb animation; isSp stops it from sticking to the top of the view.
                indexArry[HelpUtil.leagueNumNew] = index;
                AddLong(leagueLevel - 1, index, true);
                index++;
                
                indexArry[HelpUtil.leagueNumNew + 1] = index;
                AddPlayer(index);
                index++;
            }
            else
            {
                isUpgradeLevel = false;
                aiName =  LocalDataManager.GetIntArray(LocalDataType.LeagueName);
                flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
                icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
                for (int i = 7; i >= leagueLevel; i--)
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

                indexArry = new int[HelpUtil.leagueNumNew + 1];
                // There are leagueNumNew + 1 ranks here, with the player in the oldRank slot and
                // AI rows in the rest.
                for (int i = 1; i <= HelpUtil.leagueNumNew + 1; i++)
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

                    
                }

                // Lower levels follow the rank list as short headers, down to level 1.
                for (int i = leagueLevel - 1; i >= 1; i--)
                {
                    AddShort(i, index);
                    index++;
                }
            }
            // playerIndex is the table row the player ends up in, because nowRank is the new rank.
            playerIndex = indexArry[nowRank - 1];
            // Scrolling keeps that row about four rows below the top: near the end it scrolls to
            // the bottom, near the start to zero; with 30 rows and playerIndex 12, SetScrollY gets
            // 8.
            if (index - playerIndex <= 4)
            {
                table.ScrollToBottom();
            }
            else if (playerIndex <= 4)
            {
                table.SetScrollY(0f);
            }
            else
            {
                table.SetScrollY(playerIndex - 4);
            }
            StartAnim();
        }

        /// <summary>
        /// The player's row shows oldRank, flag 0 and icon 6 plus the owned role id; when promoted
        /// it shows the captured old stars and reward, otherwise the current stars and the reward
        /// for nowRank.
        /// </summary>
        private void AddPlayer(int itemId)
        {
            var instance = Instantiate(prefab0);
            if (instance!= null)
            {
                var script = instance.GetComponent<RankLeague>();
                itemList.Add(script);
                var roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                var starNum =  LocalDataManager.GetLocalData(LocalDataType.LeagueExp,0);
                if (isUpgradeLevel)
                {
                    script.Set(oldRank, "玩家", 0,6 + roleId, oldStarNum, oldRewardNum, isUpgradeLevel);
                }
                else
                {
                    script.Set(oldRank, "玩家", 0,6 + roleId, starNum, CsvUtils.GetLeagueReward(leagueLevel,nowRank), isUpgradeLevel);
                }
                table.AddItem(instance,itemId);
            }
        }
        private void AddItem(int rank, int itemId)
        {
            var instance = Instantiate(prefab0);
            if (instance!= null)
            {
                var script = instance.GetComponent<RankLeague>();
                itemList.Add(script);
                // Turns the rank into a zero-based AI slot that skips the player's old rank: with
                // oldRank 3, rank 2 gives slot 1 and rank 5 gives slot 3. In the promoted layout
                // oldRank exceeds every AI rank, so the slot is rank - 1.
                var index = rank;
                if (rank > oldRank)
                {
                    index--;
                }
                index--;
                var name = GameManager.Instance.fakeRankManager.GetNameById(aiName[index]);
                // The score lookup takes the one-based slot, not the displayed rank.
                var starNum = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(index + 1);
                script.Set(rank, name, flag[index],icon[index], starNum , CsvUtils.GetLeagueReward(leagueLevel,rank), false);
                table.AddItem(instance,itemId);
            }
        }
        /// <summary>
        /// Collects the rows for ranks nowRank through oldRank and their current positions, then
        /// springs each row to the position of the one after it, the last wrapping to the first;
        /// with nowRank 2 and oldRank 4, rank 2 moves to rank 3's place, rank 3 to rank 4's, and
        /// the player at 4 up to 2.
        /// </summary>
        private void StartAnim()
        {
            int animNum = oldRank - nowRank+ 1;
            GameObject[] arry = new GameObject[animNum];
            Vector3[] pos = new Vector3[animNum];
            for (int i = nowRank; i <= oldRank; i++)
            {
                int animId = i - nowRank;
                arry[animId] = table.GetItemInstance(indexArry[i - 1]);
                if (isUpgradeLevel)
                {
                    pos[animId] = arry[animId].transform.localPosition;
                    // In the promoted layout the last two slots are the old level's header and the
                    // player, so the rows moving into those slots land 49 units higher than the
                    // slots' current positions.
                    if ( i == oldRank || i == oldRank - 1)
                    {
                        pos[animId].y = pos[animId].y + 49f;
                    }
                }
                else
                {
                    pos[animId] = arry[animId].transform.localPosition;
                }
                
            }

            // All positions are read in the first loop before any spring starts, so every target
            // comes from the layout as it was.
            for (int i = 0; i < animNum; i++)
            {
                
                SpringPosition.Begin(arry[i], pos[(i+1)%animNum],5);
            }
            // Finish is called by name through Invoke, so renaming it breaks the call without a
            // compile error.
            Invoke("Finish", 1.0f);
        }
        
        private void Finish()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdateRank(oldRank,nowRank);
            }
        }

        private void AddLong(int index, int itemId,bool isSp = false)
        {
            var instance = Instantiate(prefabLong);
            if (instance!= null)
            {
                if (isSp)
                {
                    instance.GetComponent<_UIBase.UIVTableItem>().StickToTop = false;
                }
                var script = instance.GetComponent<RankLeagueLevel>();
                // Level headers take a zero-based level, hence index - 1.
                script.Set(index - 1);
                table.AddItem(instance,itemId);
            }
        }
        
        private void AddShort(int index, int itemId)
        {
            var instance = Instantiate(prefabShort);
            if (instance!= null)
            {
                var script = instance.GetComponent<RankLeagueLevel>();
                script.Set(index- 1);
                table.AddItem(instance,itemId);
            }
        }
        
        
        /// <summary>
        /// On promotion the match result is parked on ShellManager before the reward dialog opens
        /// with the new level and the old rank-1 reward; otherwise the league-mode dialog opens
        /// unless both scores are -1.
        /// </summary>
        public override void CloseAction()
        {
            if (isUpgradeLevel)
            {
                _UIBase.ShellManager.Instance.isShowLeagueMode = true;
                _UIBase.ShellManager.Instance.isWin = _isWin;
                _UIBase.ShellManager.Instance.showAction = _action;
                _UIBase.ShellManager.Instance.score0 = _score0;
                _UIBase.ShellManager.Instance.score1 = _score1;
                _UIBase.ShellManager.Instance.ShowDialogRankRewardNew(false, leagueLevel,oldRewardNum);
            }else if (_score0 != -1 || _score1 != -1)
            {
                _UIBase.ShellManager.Instance.ShowDialogLeagueMode(_action, _isWin,_score0,_score1);
            }
            base.CloseAction();
        }
        
    }
}
