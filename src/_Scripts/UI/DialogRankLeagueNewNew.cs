/*
 * Shows the league levels as a recycled scrolling list of level groups. Set fills the countdown
 * label and springs the scroll panel toward the current league's group. SetItem then places three
 * pooled RankGroupItem objects under a UIWrapContent, which reuses them across seven virtual
 * positions. OnUpdateItem turns each wrap index into a group index. Set ends by logging a
 * page-open analytics event.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankLeagueNewNew : UIDialog
    {
        public UILabel labelTime;

        public UIWrapContent wrapContent;

        private UIScrollView scroll;

        private GameObject _prefab;
        private GameObject[] loopItemArry;

        private int leagueLevel;
        private int nowRank;

        private RankNode outNode;
        public void Set()
        {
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
            
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            
            
            scroll = wrapContent.transform.parent.GetComponent<UIScrollView>();
            int height = 950;
            // The target is 950 units per level below 7, plus half of 950. leagueLevel 5 gives y =
            // 950 * 2 + 475 = 2375, and leagueLevel 7 gives 475.
            SpringPanel.Begin(scroll.gameObject, new Vector3(0, 950f * (7-leagueLevel) + height / 2f, 0), 5f);
            
            SetItem();
            
            Dictionary<string, object> property = new Dictionary<string, object>();
            property.Add("id", 3);
            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("OpenPage", property);
            
        }
        
        private void SetItem()
        {
            // Assigned before sorting, so that items positioned by SortBasedOnScrollMovement are
            // filled through OnUpdateItem.
            wrapContent.onInitializeItem = OnUpdateItem;
            loopItemArry = new GameObject[3];
            _prefab = Resources.Load("UI/Item/RankGroupItem") as GameObject;
            for (int i = 0; i < 3; i++)
            {
                loopItemArry[i] = GameObject.Instantiate(_prefab);
                loopItemArry[i].transform.parent = wrapContent.transform;
                loopItemArry[i].transform.localScale = Vector3.one;
                loopItemArry[i].transform.localPosition = Vector3.zero;
                loopItemArry[i].name = "Item_" + i;
            }

            // Indices -6 to 0 give seven positions, covered by only three objects that are
            // repositioned during scrolling.
            wrapContent.minIndex = -6;
            wrapContent.maxIndex = 0;
            wrapContent.SortBasedOnScrollMovement();
        }
        

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }

        private void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            // Real indices run from 0 down to -6, so negating them passes 0 to 6 to RankGroupItem.
            realIndex = -realIndex;
            go.GetComponent<RankGroupItem>().Set(realIndex);
        }

    }
}
