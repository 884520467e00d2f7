/*
 * Shows a reward for either a daily result or a league level. Set credits Money as soon as it runs
 * and logs the gain with gemPlace 5 in both cases. isDay chooses which content is visible, and it
 * is kept for CloseAction. On close, a daily reward opens the money dialog, and a level reward
 * opens the league mode dialog only when isShowLeagueMode is set.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogRankRewardNew : UIDialog
    {
        public GameObject labelInfo;
        public UISprite spriteLogo;
        public UILabel labelNum;
        
        public GameObject advObj;
        
        public UILabel labelLevel;
        
        private int _rewardNum;

        private bool m_isDay;

        public void Set(bool isDay, int level, int rewardNum)
        {
            m_isDay = isDay;
            // Only the daily path sets stopUpdateMoney.
            if (isDay)
            {
                ShellManager.Instance.stopUpdateMoney = true;
            }

            int preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money, preMoney + rewardNum);

            Dictionary<string, object> property = new Dictionary<string, object>();
            property.Add("useOrGain", 1);
            property.Add("gemNum", rewardNum);
            property.Add("gemPlace", 5);
            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("gem_use_or_gain", property);
            
            _rewardNum = rewardNum;

            labelNum.text = "+" + rewardNum;

            if (isDay)
            {
                labelInfo.gameObject.SetActive(true);
                advObj.SetActive(false);
            }
            else
            {
                // The level path reads GetLeagueConfigNew and shows advObj with the level's name
                // and logo. The logo helpers take a zero-based level.
                string levelName = CsvUtils.GetLeagueConfigNew(level).stepName;
                
                labelInfo.gameObject.SetActive(false);
                advObj.SetActive(true);
                labelLevel.text = "[" + levelName + " 联赛]";
                
                HelpUtil.GetRankLogoName(spriteLogo, level - 1);
                spriteLogo.MakePixelPerfect();
                spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale(level - 1) + 0.2f) * UnityEngine.Vector3.one;
            }
        }

        public override void CloseAction()
        {
            // Close runs first, then the follow-up dialog receives the stored reward. A level
            // reward with isShowLeagueMode off opens nothing further.
            Close();
            if (m_isDay)
            {
                ShellManager.Instance.ShowDialogGetMoney(_rewardNum);
            }
            else
            {
                if (ShellManager.Instance.isShowLeagueMode)
                {
                    ShellManager.Instance.ShowDialogLeagueMode(_rewardNum);
                }
            }
        }
    }
}
