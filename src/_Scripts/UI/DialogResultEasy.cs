/*
 * Shows the result screen after a match, with both scores, background sprites taken from both
 * sides' role resources, and buttons chosen by outcome and ad availability. Set also counts shown
 * results, sends analytics and picks either a continue button or an ad-or-decline pair. AdAction
 * plays a video ad whose completion in AdDone runs the caller's action and closes. CloseAction
 * picks the next screen: after a win an unowned reward, the card dialog or progress; after a loss
 * the card dialog or, through ReturnMenu and a black transition, FinalBack's return to the start
 * menu.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using DG.Tweening;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogResultEasy : _UIBase.UIDialog
    {
        public UISprite spriteBg0, spriteBg1;
        public GameObject winObj,loseObj;
        public UILabel labelScore0, labelScore1;
        public GameObject buttonContinue, buttonAd, buttonNo;
        private Action _action;
        private bool _isWin;
        private bool isOpen;
        public void Set(Action action, bool isWin, int score0, int score1)
        {
            _action = action;
            _isWin = isWin;
            var resource0 = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            var resource1 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            // Sprite names drop the BM_ prefix from the role resource, so a resource BM_x maps to
            // UI_zhanDou_deFen_di_x.
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" +resource0.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" +resource1.Replace("BM_", string.Empty);
            Platform.ShowAdsBanner();
            _UIBase.ShellManager.Instance.HideGameMenu();
            
            // The FiveWin counter grows by one each time a result is shown, whether won or lost.
            int FiveWinNum = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0);
            FiveWinNum = FiveWinNum + 1;
            LocalDataManager.SetLocalData(LocalDataType.FiveWin, FiveWinNum);
            
            // The PlayerPrefs flag defaults to 1, so tutorial step 12 is tracked only on the first
            // result shown, after which the flag is cleared.
            if (PlayerPrefs.GetInt("isFirstResult", 1) == 1)
            {
                PlayerPrefs.SetInt("isFirstResult", 0);
                Dictionary<string, object> TrackT = new Dictionary<string, object>
                {
                    { "tutorial_step", 12 }
                };
                ThinkingAnalyticsAPI.Track("Tutorial", TrackT);
                
            }
            
            // Both outcomes send the same InLevell event with ispassed 0; only the visible win or
            // lose object differs.
            if (isWin)
            {
                 winObj.SetActive(true);
                 loseObj.SetActive(false);
                 //关卡起点
         
                 Dictionary<string, object> TrackLevel = new Dictionary<string, object>();
                 TrackLevel.Add("level_first", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
                 TrackLevel.Add("ispassed", 0);
                 ThinkingAnalyticsAPI.Track("InLevell", TrackLevel);             }
            else
            {
            winObj.SetActive(false);
            loseObj.SetActive(true);
                 //关卡起点
         
                 Dictionary<string, object> TrackLevel = new Dictionary<string, object>();
                 TrackLevel.Add("level_first", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
                 TrackLevel.Add("ispassed", 0);
                 ThinkingAnalyticsAPI.Track("InLevell", TrackLevel);             }
            
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            if (isWin)
            {
                buttonContinue.SetActive(true);
                buttonAd.SetActive(false);
                buttonNo.SetActive(false);
            }
            else
            {
                // After a loss the ad and decline buttons appear in the Windows editor, where
                // AdAction skips the ad, or when a video is ready; otherwise only continue is
                // offered.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    buttonContinue.SetActive(false);
                    buttonAd.SetActive(true);
                    buttonNo.SetActive(true);
                }
                else if (Platform.IsVideoAdsReady())
                {
                    buttonContinue.SetActive(false);
                    buttonAd.SetActive(true);
                    buttonNo.SetActive(true);
                }
                else
                {
                    buttonContinue.SetActive(true);
                    buttonAd.SetActive(false);
                    buttonNo.SetActive(false);
                }
            }
        }

        public void AdAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            // In the Windows editor AdDone is called directly, with no ad shown.
            if (Application.platform == RuntimePlatform.WindowsEditor )
            {
                AdDone();
            }
            else
            {
                if (Platform.IsVideoAdsReady() )
                {
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "show");
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                    Platform.ShowVideoAds(AdDone);
                    Dictionary<string, object> Trackad = new Dictionary<string, object>();
                    Trackad.Add("adsid", 6);
                    Trackad.Add("Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
                    ThinkingAnalyticsAPI.Track("AdsExposure", Trackad);
                }

            }
        }

        /// <summary>
        /// isOpen stops ShowContinue from bringing back the decline button, and leagueMoney is
        /// reread from the stored Money before the menu refreshes.
        /// </summary>
        public void AdDone()
        {
            isOpen = true;
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            GameManager.Instance.leagueMoney =  LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            _UIBase.ShellManager.Instance.UpdateGameMenu();
            _action?.Invoke();
            Platform.HideAdsBanner();
            Close();
        }

        public void ShowContinue()
        {
            if (!isOpen)
            {
                buttonNo.SetActive(true);
            }
        }
        /// <summary>
        /// Rewards are looked up for the stored task level minus 1; an id of 0 means none, and
        /// owned items are skipped. A role takes precedence over a ball, then the card dialog when
        /// a key was won and CardNum is exactly 3, else progress.
        /// </summary>
        public override void CloseAction()
        {
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            var roleId = CsvUtils.GetLevelVideoRole(level - 1);
            var ballId = CsvUtils.GetLevelVideoBall(level - 1);
            if (_isWin)
            {
                if (roleId!= 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleId))
                {
                    _UIBase.ShellManager.Instance.ShowDialogAdRewardNew(roleId,0);
                    
                } else if (ballId!= 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballId))
                {
                    _UIBase.ShellManager.Instance.ShowDialogAdRewardNew(ballId,1);
                }
                else if (GameManager.Instance.isGetKey && LocalDataManager.GetLocalData(LocalDataType.CardNum,0)== 3)
                {
                    _UIBase.ShellManager.Instance.ShowDialogOpenCard(true);
                }
                else
                {
                    _UIBase.ShellManager.Instance.ShowProgress();
                }
                Close();
            }
            else
            {
                // After a loss the card dialog path closes this dialog at once, while ReturnMenu
                // leaves the closing to FinalBack.
                if ( GameManager.Instance.isGetKey && LocalDataManager.GetLocalData(LocalDataType.CardNum,0)== 3)
                {
                    _UIBase.ShellManager.Instance.ShowDialogOpenCard(false);
                    Close();
                }
                else
                {
                    ReturnMenu();
                }
            }
            
        }
        public void ReturnMenu()
        {
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            // FinalBack runs after the black transition; it closes this dialog, flags the game as
            // ended, tracks tutorial step 13 once through its own PlayerPrefs flag and opens the
            // start menu.
            _UIBase.ShellManager.Instance.PlayBlackDelayNew(FinalBack,0);
        }

        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            _UIBase.ShellManager.Instance.isEndGame = true;
            if (PlayerPrefs.GetInt("isFirstBack", 1) == 1)
            {
                PlayerPrefs.SetInt("isFirstBack", 0);
                Dictionary<string, object> TrackT = new Dictionary<string, object>
                {
                    { "tutorial_step", 13 }
                };
                ThinkingAnalyticsAPI.Track("Tutorial", TrackT);
                
            }
            _UIBase.ShellManager.Instance.SetActiveMenu(_UIBase.E_MenuType.StartMenu);
        }
    }
}
