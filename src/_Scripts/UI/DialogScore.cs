/*
 * Shows the score screen at the end of a round or match. It picks a draw, result or draw-mode
 * background, and fills both score labels and role backgrounds. On a loss with a video ad ready,
 * it offers a timed rematch whose radial fill drains in Update. ContinueAction routes to a draw
 * close, the league result dialog or the time-mode dialog, depending on the flags passed to Set.
 * isClose keeps ContinueAction from running twice.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogScore : UIDialog
    {
        public GameObject retryObj;

        public UILabel labelScore0;
        public UILabel labelScore1;
        public UITexture spriteRematch;

        public UISprite spriteBg0;
        public UISprite spriteBg1;

        public GameObject buttonContinue;

        public GameObject bg0;
        public GameObject bg1;
        public GameObject bg2;
        public UILabel labelButton;

        public UILabel labelTime;

        /// <summary>
        /// Seconds left for the rematch offer, starting at GameManager.adTime and counting down in
        /// Update.
        /// </summary>
        private float fTime;
        /// <summary>
        /// Set to true when the two scores are equal; it drives both the background choice and
        /// ContinueAction's draw path.
        /// </summary>
        private bool isDraw;

        private int _score0;
        private int _score1;
        
        private bool _isWin;
        private bool _isFinal;
        private System.Action _action;

        private bool isClose;
        
        /// <summary>
        /// Called once when the dialog opens. isWin, isFinal and action are stored for
        /// ContinueAction and AdDone. isDrawMode only changes the background and shows the mode
        /// timer.
        /// </summary>
        public void Set(bool isWin, bool isFinal, System.Action action, int score0, int score1, bool isDrawMode)
        {
            Platform.ShowAdsBanner();
            
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }

            noBack = true;
            if (score0 == score1)
            {
                isDraw = true;
            }
            
            _score0 = score0;
            _score1 = score1;
            bg0.SetActive(false);
            bg1.SetActive(false);
            bg2.SetActive(false);
            if (isDrawMode)
            {
                labelTime.text = GameManager.Instance.modeManager.GetTime();
                bg2.SetActive(true);
            }
            else if(isDraw)
            {
                bg0.SetActive(true);
            }
            else
            {
                bg1.SetActive(true);
            }

            _isWin = isWin;
            _isFinal = isFinal;
            _action = action;

            ShellManager.Instance.HideGameMenu();
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            // Wins and draws skip the rematch. A loss offers it only if a video ad is ready, and
            // then hides continue for 3 s.
            if (isWin || isDraw)
            {
                retryObj.SetActive(false);
                labelButton.text = "继续";
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    retryObj.SetActive(true);
                    labelButton.text = "不，谢谢";
                    HideContinue();
                }
                else
                {
                    retryObj.SetActive(false);
                    labelButton.text = "继续";
                }
            }

            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            fTime = GameManager.Instance.adTime;
            
            var player = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer);
            var enemy = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy);
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + player.resource.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemy.resource.Replace("BM_", string.Empty);
        }

        public void RetryAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // The rematch runs only if ShellManager accepts the click, time is left and an ad is
            // ready.
            if (ShellManager.Instance.ProposeClick(null) && fTime > 0 && Platform.IsVideoAdsReady())
            {
                Platform.ShowVideoAds(AdDone);
            }
        }

        /// <summary>
        /// Drains the rematch fill from 1 to 0 over adTime and hides the offer when time runs out.
        /// The fill snaps to 0 below 1%; for example, with an adTime of 5, an fTime of 0.04 gives
        /// 0.008, which is shown as empty.
        /// </summary>
        private void Update()
        {
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;
                if (fTime <= 0)
                {
                    retryObj.SetActive(false);
                }

                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteRematch.fillAmount = 0;
                }
                else
                {
                    spriteRematch.fillAmount = fTime / GameManager.Instance.adTime;
                }
            }
        }

        /// <summary>
        /// A finished rematch ad sets watchAdInTimeMode, runs the stored action, and closes through
        /// the base CloseAction.
        /// </summary>
        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            GameManager.Instance.watchAdInTimeMode = true;
            ShellManager.Instance.UpdateGameMenu();
            _action?.Invoke();
            Platform.HideAdsBanner();
            CloseAction();
        }

        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            // ShowContinue is called by name through Invoke, so renaming it stops the continue
            // button from reappearing.
            Invoke("ShowContinue", 3f);
        }

        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
        }

        public void ContinueAction()
        {
            if (isClose)
            {
                return;
            }

            isClose = true;
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (isDraw)
            {
                // If an interstitial is shown, the delayed black transition is used; otherwise the
                // plain one.
                if (Platform.ShowAdsInterstitialCustom())
                {
                    ShellManager.Instance.PlayBlackDelay(DrawFinalClose);
                }
                else
                {
                    ShellManager.Instance.PlayBlack(DrawFinalClose);
                }
            }
            else if (_isWin)
            {
                // A final win closes this dialog and opens the league result dialog. A non-final
                // win or a loss opens the time-mode dialog with the stored scores.
                if (_isFinal)
                {
                    Close();
                    ShellManager.Instance.ShowDialogResult(_isWin);
                }
                else
                {
                    Debug.Log("win and not final");
                   ShellManager.Instance.ShowDialogTimeMode(_action,_isWin,_score0,_score1);
                   Close();
                }
            }
            else
            {
                ShellManager.Instance.ShowDialogTimeMode(_action,_isWin,_score0,_score1);
                Close();
            }
        }

        private void DrawFinalClose()
        {
            Platform.HideAdsBanner();
            Close();
            _action?.Invoke();
        }
    }
}
