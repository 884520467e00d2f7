/*
 * Leaderboard dialog that recycles ten pooled RankItem rows through a UIWrapContent. Set builds
 * the list for the time elapsed since the stored rank time, finds the player's rank and scrolls
 * toward it; OnUpdateItem then maps each wrapped row to an entry. Within rank 125 the list is
 * shown directly. Beyond that, the first 100 entries are followed by a separator row and a window
 * around the player's own rank.
 */
using _Scripts.UI._UIBase;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRank : UIDialog
    {
        public UIWrapContent wrapContent;
        private UIScrollView scroll;
        private List<RankNode> nowList;
        private GameObject _prefab;
        private GameObject[] loopItemArry;
        private int firstRank;
        private int currentRank;

        bool isTop100;

        RankNode outNode;
        public void Set()
        {
            firstRank = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0);
            // Elapsed refresh periods: current ticks divided by HelpUtil.rankRefreshTime, minus
            // the period count stored as RankTime.
            var time = (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime) - LocalDataManager.GetLocalData(LocalDataType.RankTime, 0);
            nowList = GameManager.Instance.fakeRankManager.GetRankList(time);
            currentRank = GameManager.Instance.fakeRankManager.GetPlayerRank();
            scroll = wrapContent.transform.parent.GetComponent<UIScrollView>();
            if (currentRank <= 125)
            {
                isTop100 = true;
                // Ranks above 5 scroll by 110 * (rank - 1) + 55, e.g. rank 10 gives 1045. Outside
                // the top 125 the scroll stops at the rank-125 offset of 13695.
                if (currentRank > 5)
                {
                    SpringPanel.Begin(scroll.gameObject, new Vector3(0, 110 * (currentRank + 1 - 2) + 55, 0), 5);
                }
            }
            else
            {
                isTop100 = false;
                SpringPanel.Begin(scroll.gameObject, new Vector3(0, 110 * (125 + 1 - 2) + 55, 0), 5);
            }

            SetItem();
        }

        void SetItem()
        {
            wrapContent.onInitializeItem = OnUpdateItem;

            loopItemArry = new GameObject[10];
            _prefab = Resources.Load("UI/Item/RankItem") as GameObject;
            for (int i = 0; i < 10; i++)
            {
                loopItemArry[i] = Instantiate(_prefab);
                loopItemArry[i].transform.parent = wrapContent.transform;
                loopItemArry[i].transform.localScale = Vector3.one;
                loopItemArry[i].transform.localPosition = Vector3.zero;
                loopItemArry[i].name = "Item_" + i;
            }

            // Wrap indices run from 0 down to -149 (150 rows), or down to -150 (151 rows including
            // the separator).
            if (isTop100)
            {
                wrapContent.minIndex = -149;
            }
            else
            {
                wrapContent.minIndex = -150;
            }

            wrapContent.maxIndex = 0;
            wrapContent.SortBasedOnScrollMovement();
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }

        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            // Negating realIndex gives row numbers 0, 1, 2 and so on down the list.
            realIndex = -realIndex;
           if (isTop100)
            {
                go.GetComponent<RankItem>().Set(realIndex, nowList[realIndex],true);
            }
            else
            {
                if (realIndex < 100)
                {
                    go.GetComponent<RankItem>().Set(realIndex, nowList[realIndex], true);
                }
                else if (realIndex == 100)
                {
                    // Separator row: its id is currentRank - 125, and it is drawn with the false
                    // flag.
                    outNode.id = currentRank - 100 - 25;
                    go.GetComponent<RankItem>().Set(realIndex, outNode,false);
                }
                else
                {
                    // Rows after the separator show ranks around the player; e.g. with currentRank
                    // 300, row 101 maps to entry 275 and row 150 to entry 324. Entries past the
                    // end of nowList get a zero-score placeholder.
                    int r = realIndex - 101 + currentRank -25;
                    if (r >= nowList.Count)
                    {
                        outNode.id =  realIndex + currentRank - 25;
                        outNode.score = 0;
                        go.GetComponent<RankItem>().Set(r, outNode, true);
                    }
                    else
                    {
                        go.GetComponent<RankItem>().Set(r, nowList[r], true);
                    }
                }
            }
        }
    }
}
