/*
 * Offers a rematch in exchange for a video ad within a countdown of GameManager.adTime seconds.
 * Set records the callbacks and the deadline, Update drains the countdown texture, and RetryAction
 * plays the ad only before the deadline. Once the ad completes, AdDone marks the dialog as
 * returned so closing no longer runs the plain exit action. After a black transition FinalAdDone
 * runs the retry callback, nearly freezes time, runs the reset callback and closes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRematch : _UIBase.UIDialog
    {

        private Action _action, _retry, _reset;
        private bool isReturn;
        private float endTime;
        public UITexture texRematch;
        private float startTime;
        public GameObject buttonContinue;
        private float timeLeft;
        public void Set(Action action, Action retryAction, Action resetAction)
        {
            Platform.ShowAdsBanner();
            _action = action;
            _retry = retryAction;
            _reset = resetAction;
            
            noBack = true;
            endTime = GameManager.Instance.adTime + Time.realtimeSinceStartup;
            startTime = Time.realtimeSinceStartup;
            
            
            // The continue button stays hidden for the first three seconds; ShowContinue is called
            // by name through Invoke.
            HideContinue();
        }

        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            Invoke("ShowContinue", 3);
        }
        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
        }

        /// <summary>
        /// After a completed ad isReturn is set, so a later close neither runs _action nor closes
        /// here.
        /// </summary>
        public override void CloseAction()
        {
            if (!isReturn)
            {
                _action?.Invoke();
                Close();
            }
        }

        public void RetryAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // Taps after the deadline, or while no video is ready, do nothing.
            if (endTime > Time.realtimeSinceStartup )
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        private void Update()
        {
            if (endTime > Time.realtimeSinceStartup)
            {
                timeLeft = GameManager.Instance.adTime - (Time.realtimeSinceStartup - startTime);
                // Fill is remaining time over adTime: with adTime 5 and 2 seconds elapsed it is
                // 0.6; below 1% it snaps to 0.
                if (timeLeft / GameManager.Instance.adTime < 0.01f)
                {
                    texRematch.fillAmount = 0;
                }
                else
                {
                    texRematch.fillAmount = timeLeft / GameManager.Instance.adTime;
                }
               
                
            }
            else
            {
                // After the deadline the countdown texture is hidden once; the activeSelf check
                // avoids calling SetActive every frame.
                if (texRematch.gameObject.activeSelf)
                {
                    texRematch.gameObject.SetActive(false);


                }
                
            }
            
        }

        private void AdDone()
        {
            isReturn = true;
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.AD,  GameManager.Instance.modeManager.GetPreGameNum() + "-" 
                + GameManager.Instance.modeManager.GetPreLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.AD, GameManager.Instance.rankData.id+ "-" +  
                GameManager.Instance.modeManager.GetPreGameNum());
            Platform.HideAdsBanner();
            _UIBase.ShellManager.Instance.PlayBlackDelay(FinalAdDone,1);
        }

        private void FinalAdDone()
        {
            _UIBase.ShellManager.Instance.UpdateGameMenu();
            _retry?.Invoke();
            // Time.timeScale is set to 0.0001 between the retry and reset callbacks, leaving the
            // game nearly paused when this dialog closes.
            Time.timeScale = 0.0001f;
            _reset?.Invoke();
            Close();
        }
    }
}
