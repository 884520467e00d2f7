/*
 * Shows the reward at the end of a league period. Set credits the reward to Money at once, sets
 * text depending on whether the league level changed, and logs the gain to analytics. Closing
 * passes the same amount to ShellManager's money dialog.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using System.Collections.Generic;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankReward : UIDialog
    {
        public UILabel labelInfo;
        public UISprite spriteLogo;
        public UILabel labelNum;

        private int _rewardNum;

        private string GetRank(int index)
        {
            // Ordinal suffix for the rank: 1, 2 and 3 get their own endings, and every other
            // number gets th, so 4 gives 4th.
            switch (index)
            {
                case 1:
                    return "1st";
                case 2:
                    return "2nd";
                case 3:
                    return "3rd";
                default:
                    return index + "th";
            }
        }

        public void Set(int oldLevel, int newLevel, int rankNum, int rewardNum)
        {
            // Money is credited here, before the dialog closes, while stopUpdateMoney is set. The
            // amount is kept in _rewardNum for the dialog opened on close.
            ShellManager.Instance.stopUpdateMoney = true;

            int num = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money, num + rewardNum);

            _rewardNum = rewardNum;

            string stepName = CsvUtils.GetLeagueConfig(newLevel).stepName;
            string downName = CsvUtils.GetLeagueConfig(oldLevel).stepName;
            string rank = GetRank(rankNum);
            
            // Both branches log the same event with the same amount. They differ only in the text
            // and in gemPlace, 5 versus 6.
            if (oldLevel == newLevel)
            {
                labelInfo.text = "你完成了 " + rankNum + " 等级!";
                Dictionary<string, object> property = new Dictionary<string, object>();
                property.Add("useOrGain", 1);
                property.Add("gemNum", rewardNum);
                property.Add("gemPlace", 5);
                ThinkingAnalytics.ThinkingAnalyticsAPI.Track("gem_use_or_gain", property);
            }
            else
            {
                labelInfo.text = "进阶到 [" + stepName + " 联赛]  " + rank + "  [" + downName + " 联赛]";
                Dictionary<string, object> property2 = new Dictionary<string, object>();
                property2.Add("useOrGain", 1);
                property2.Add("gemNum", rewardNum);
                property2.Add("gemPlace", 6);
                ThinkingAnalytics.ThinkingAnalyticsAPI.Track("gem_use_or_gain", property2);
            }

            labelNum.text = "+" + rewardNum;
            
            // The logo is for the new level, zero-based, with 0.2 added to its per-level scale.
            HelpUtil.GetRankLogoName(spriteLogo, newLevel - 1);
            spriteLogo.MakePixelPerfect();
            spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale(newLevel - 1) + 0.2f) * UnityEngine.Vector3.one;
        }

        public override void CloseAction()
        {
            Close();
            ShellManager.Instance.ShowDialogGetMoney(_rewardNum);
        }
    }
}
