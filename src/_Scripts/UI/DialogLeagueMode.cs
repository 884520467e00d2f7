/*
 * Shows the end-of-match league result: both scores and skins, a star and money reward counted up
 * by coroutines, and a timed video-ad offer. A successful ad multiplies a win reward by five, or
 * on a loss runs the caller's continuation. Set must be called first, because it fills every field
 * the later handlers read (_isWin, deltaNum, winreward, losereward, nowStar, nowMoney, fTime) and
 * starts the count-up. Update drains fTime and shrinks the ad sprite. Leaving goes through
 * CloseAction or BackAction, and isReturn guards both so the fade to the start menu runs once.
 */
using _Scripts.UI._UIBase;
using System.Collections;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogLeagueMode : UIDialog
    {
        public GameObject fxObj;
        public GameObject bg0;
        public GameObject bg1;
        public UISprite spriteBg0;
        public UISprite spriteBg1;

        public UILabel labelScore0;
        public UILabel labelScore1;

        public GameObject[] reward;
        public UILabel[] labelRewardNum;

        public UITexture spriteAd;
        public UILabel labelAd;
        public UILabel labelMoeny;
        public UILabel labelStar;
        public UILabel labelButton;
        public GameObject buttonContinue;
        public GameObject backButton;

        /// <summary>
        /// Star fly-in objects, tweened from their own position to upObj0 and active only while
        /// ShowStarAnim runs.
        /// </summary>
        public GameObject[] Anim0;
        /// <summary>
        /// Money counterpart of Anim0, tweened to upObj1; on a loss their start points are shifted
        /// 100 units left.
        /// </summary>
        public GameObject[] Anim1;

        public GameObject AnimRoot0;
        public GameObject AnimRoot1;

        public GameObject upObj0;
        public GameObject upObj1;

        private bool isNextGame;

        /// <summary>
        /// Seconds left on the ad offer. It starts at GameManager adTime, counts down in Update,
        /// and AdAction does nothing once it reaches zero.
        /// </summary>
        private float fTime;

        private System.Action _action;
        private bool _isWin;

        /// <summary>
        /// Score margin (score0 - score1); on a win it is both the star count and the multiplier
        /// applied to winreward.
        /// </summary>
        private int deltaNum;
        /// <summary>
        /// Star and money totals as currently displayed. Each count-up coroutine adds its amount
        /// when it finishes, so a later animation starts from the updated figure.
        /// </summary>
        private int nowStar;
        private int nowMoney;

        private int winreward;
        private int losereward;

        private int _score0;
        private int _score1;

        /// <summary>
        /// Guard that lets CloseAction or Back start the exit sequence only once.
        /// </summary>
        private bool isReturn;

        /// <summary>
        /// Fills the dialog for one finished match and starts the reward animation; score0 pairs
        /// with the player skin on side 0 and score1 with the enemy skin on side 1.
        /// </summary>
        public void Set(System.Action action, bool isWin, int score0, int score1)
        {
            ShellManager.Instance.leagueMode = this;
            // Records the rank before any ad bonus, so AdDone can tell whether the bonus moved the
            // player up.
            GameManager.Instance.fakeRankManager.oldRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            _score0 = score0;
            _score1 = score1;
            noBack = true;
            deltaNum = score0 - score1;

            Platform.ShowAdsBanner();

            ShellManager.Instance.HideGameMenu();

            _isWin = isWin;

            _action = action;

            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }      

            if (isWin)
            {
                bg0.SetActive(true);
            }
            else
            {
                bg1.SetActive(true);
                fxObj.SetActive(false);
            }
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            var icon0 = _Scripts.CsvDataUtil.CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            var icon1 = _Scripts.CsvDataUtil.CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            // The sprite name is built from the role resource name with its "BM_" prefix removed,
            // e.g. resource "BM_x" gives "UI_zhanDou_deFen_di_x".
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + icon0.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + icon1.Replace("BM_", string.Empty);

            // Per-goal rewards come from the config row for the stored league level, which
            // defaults to 1.
            var leagueConfig = _Scripts.CsvDataUtil.CsvUtils.GetLeagueConfigNew(LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1));
            winreward = leagueConfig.winreward;
            losereward = leagueConfig.losereward;

             nowStar = GameManager.Instance.leagueExp;

             nowMoney = GameManager.Instance.leagueMoney;

            labelStar.text = nowStar.ToString();
            labelMoeny.text = nowMoney.ToString();

            if (_isWin)
            {
                labelRewardNum[0].text = "+ " + deltaNum.ToString();
                // E.g. a 5-2 win with winreward 10 shows "+ 3" stars and "+ 30" money.
                labelRewardNum[1].text = "+ " + (winreward * deltaNum).ToString();
            }
            else
            {
                // A loss gives no stars, so the star slot is hidden and the money slot is moved to
                // x = 0 to stand alone.
                reward[0].gameObject.SetActive(false);
                Vector3 v = reward[1].transform.localPosition;
                v.x = 0f;
                reward[1].transform.localPosition = v;
                labelRewardNum[1].text = "+ " + losereward.ToString();
            }

            StartCoroutine(InitMoneyAnim());

            fTime = GameManager.Instance.adTime;

            isNextGame = true;

            // FiveWin counts every display of this dialog, wins and losses alike. The rating flags
            // below are touched only while Rate is still false.
            int fiveWin = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0) + 1;
            LocalDataManager.SetLocalData(LocalDataType.FiveWin, fiveWin);
            if (!LocalDataManager.GetLocalData(LocalDataType.Rate, false))
            {
                // A win with three or more results counted sets WinRateFlag once; otherwise a
                // pending isShowRate is cleared on a win.
                if (fiveWin >= 3 && isWin && !LocalDataManager.GetLocalData(LocalDataType.WinRateFlag, false))
                {
                    LocalDataManager.SetLocalData(LocalDataType.WinRateFlag, true);
                }
                else if (GameManager.Instance.isShowRate && isWin)
                {
                    GameManager.Instance.isShowRate = false;
                }
            }

            if (RuntimePlatform.Android == Application.platform)
            {
                Adinit();
            }
            else
            {
                Adinit();
            }
        }

        private void ShowDialogAd(int index, int type)
        {
            ShellManager.Instance.ShowDialogAdReward(index, type);
            HideAd();
            if (index == 0)
            {
                LocalDataManager.SetLocalData(LocalDataType.AdFlag0, true);
            }
            else
            {
                LocalDataManager.SetLocalData(LocalDataType.AdFlag1, true);
            }
        }

        /// <summary>
        /// Opens the reward dialog for a level-reward role or ball and hides the ad countdown
        /// sprite, so this offer takes the place of the video-ad offer.
        /// </summary>
        private void ShowDialogTaskLevelReward(int index, int type)
        {
            ShellManager.Instance.ShowDialogAdReward(index, type);
            HideAd();
        }

        private void HideAd()
        {
            spriteAd.gameObject.SetActive(false);
        }

        /// <summary>
        /// Decides what follows the result. On a win, the role and then the ball tied to task level
        /// TaskLevel - 1 are offered if their owned flag is still 0. Otherwise the ad and button
        /// labels are set and the continue and back buttons are hidden for three seconds.
        /// </summary>
        private void Adinit()
        {
            int id = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) - 1;
            int roleId = _Scripts.CsvDataUtil.CsvUtils.GetLevelRewardRole(id);
            int ballId = _Scripts.CsvDataUtil.CsvUtils.GetLevelRewardBall(id);
            if (_isWin && roleId != 0 && LocalDataManager.GetLocalData(LocalDataType.RoleFlag + roleId.ToString(), 0) == 0)
            {
                ShowDialogTaskLevelReward(roleId, 0);
            }
            else if (_isWin && ballId != 0 && LocalDataManager.GetLocalData(LocalDataType.BallFlag + ballId.ToString(), 0) == 0)
            {
                ShowDialogTaskLevelReward(ballId, 1);
            }
            else
            {
                if (_isWin)
                {
                    labelAd.text = "奖励  X5";

                    // leagueGameNum wraps back to 0 once it reaches 3.
                    if (GameManager.Instance.modeManager.leagueGameNum >= 3)
                    {
                        GameManager.Instance.modeManager.leagueGameNum = 0;
                    }
                    labelButton.text = "不，谢谢";
                }
                else
                {
                    labelAd.text = "+30s"; 
                    labelButton.text = "不，谢谢";
                }
                HideContinue();
            }
        }

        void Update()
        {
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;

                if (fTime <= 0)
                {
                    HideAd();
                }

                // Below 1% of adTime the fill is forced to 0; e.g. adTime 5 and fTime 2 give a
                // fill of 0.4.
                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteAd.fillAmount = 0;
                }
                else
                {
                    spriteAd.fillAmount = fTime / GameManager.Instance.adTime;
                }
            }
        }

        /// <summary>
        /// Besides the guarded return to the start menu, reinitialises time mode around the current
        /// enemy skin and replaces skinIdEnemy with that mode's first role.
        /// </summary>
        public override void CloseAction()
        {

            if (!isReturn)
            {
                isReturn = true;
                Platform.HideAdsBanner();
                GameManager.Instance.modeManager.InitTimeMode(GameManager.Instance.skinIdEnemy);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();
                BackFuc();
            }
        }

        private void NextGame()
        {

            ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
            ShellManager.Instance.leagueMode = null;
            Close();
        }

        /// <summary>
        /// Back-button handler: plays the click sound and takes the same guarded exit as
        /// CloseAction, but leaves time mode untouched.
        /// </summary>
        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Back();
        }
        
        /// <summary>
        /// Clears the match scene and fades to FinalBack, using the delayed fade variant when an
        /// interstitial ad was shown.
        /// </summary>
        void BackFuc()
        {
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalBack, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack, 0);
            }
        }

        private void Back()
        {
            if (!isReturn)
            {
                isReturn = true;
                
                BackFuc();
            }
        }

        /// <summary>
        /// Last step of the exit: closes the dialog, marks the game ended and switches to the start
        /// menu.
        /// </summary>
        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu); 
        }

        public void AdAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // The video plays only if ProposeClick allows it, the countdown has time left and a
            // video is loaded; AdDone runs when it completes.
            if (ShellManager.Instance.ProposeClick(null) && fTime > 0 && Platform.IsVideoAdsReady())
            {
                if (_isWin)
                {
                    Platform.ShowVideoAds(AdDone);
                }
                else
                {
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        /// <summary>
        /// Hides continue and back for three seconds. ShowContinue is called by name through
        /// Invoke, so renaming it would stop the buttons from coming back.
        /// </summary>
        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            backButton.SetActive(false);
            Invoke("ShowContinue", 3);
        }

        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
            backButton.SetActive(true);
        }

        private void ShowRankShow()
        {
            ShellManager.Instance.ShowDialogRankShow(null,false,-1,-1);
        }

        /// <summary>
        /// Video reward handler. On a win, ResultLeague is applied four more times. The labels show
        /// five times the base reward, while the animations add four times the base on top of the
        /// base already counted up. E.g. deltaNum 3 and winreward 10 give labels "+ 15" and "+
        /// 150", and the counters rise by a further 12 and 120.
        /// </summary>
        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            if (_isWin)
            {
                spriteAd.gameObject.SetActive(false);
                for(int i = 0; i < 4; i ++)
                {
                    GameManager.Instance.statusManager.ResultLeague(true, deltaNum);
                }
                labelRewardNum[0].text = "+ " + (deltaNum * 5).ToString();
                labelRewardNum[1].text = "+ " + (winreward * deltaNum * 5).ToString();
                StartCoroutine(ShowStarAnim(deltaNum * 4));
                StartCoroutine(ShowMoneyAnim(winreward * deltaNum * 4));

                // A rank number smaller than oldRank means the player climbed, so the rank dialog
                // opens after 0.2 s.
                if (GameManager.Instance.fakeRankManager.GetLeagueRank()  < GameManager.Instance.fakeRankManager.oldRank)
                {
                    Invoke("ShowRankShow", 0.2f);
                }
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            }
            else
            {
                // On a loss the ad buys a continue: leagueMoney is reloaded from stored Money, the
                // caller's action runs, and the dialog closes without the exit fade.
                GameManager.Instance.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

                ShellManager.Instance.UpdateGameMenu();

                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
                if(_action != null)
                {
                    _action();
                }
                Platform.HideAdsBanner();
                
                Close();
            }
        }

        /// <summary>
        /// Waits 0.1 s so the x = 0 move made in Set is already applied. It then aims each fly-in
        /// tween from its current position to its counter's target and starts the count-ups for the
        /// base reward.
        /// </summary>
        IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);

            Vector3 v = upObj0.transform.localPosition;
            for (int i =0; i < Anim0.Length;i++)
            {
                
                Anim0[i].GetComponent<TweenPosition>().from = Anim0[i].transform.localPosition;
                Anim0[i].GetComponent<TweenPosition>().to = v;
            }

            v = upObj1.transform.localPosition;
            Vector3 v1 = Vector3.zero;
            if (!_isWin)
            {
                v1 = new Vector3(100, 0, 0);
            }

            for (int i = 0; i < Anim1.Length; i++)
            {

                Anim1[i].GetComponent<TweenPosition>().from = Anim1[i].transform.localPosition - v1;
                Anim1[i].GetComponent<TweenPosition>().to = v;
            }

            if (_isWin)
            {
                StartCoroutine(ShowStarAnim(deltaNum));
                StartCoroutine(ShowMoneyAnim(winreward * deltaNum));
            }
            else
            {
                StartCoroutine(ShowMoneyAnim(losereward));
            }
          
        }
        

        /// <summary>
        /// Number of visible steps in a count-up: the amount itself when it is below 10, otherwise
        /// 10.
        /// </summary>
        int GetDis(int num)
        {
            if(num < 10)
            {
                return num;
            }
            return 10;
        }

        /// <summary>
        /// Counts labelStar up in about ten steps. Step size is starNum / GetDis(starNum); the
        /// first tick comes after 0.6 s and the rest every 0.2 s, then the exact total is written.
        /// E.g. starNum 25 gives step 2 and 12 ticks showing +2 to +24, then +25.
        /// </summary>
        IEnumerator ShowStarAnim(int starNum)
        {
            int num = GetDis(starNum);
            int deltaNum = starNum / num;
            int len = starNum / deltaNum;
            upObj0.GetComponent<UITweener>().enabled = true;
            upObj0.GetComponent<UITweener>().ResetToBeginning();
            upObj0.GetComponent<UITweener>().PlayForward();
            AnimRoot0.SetActive(true);

            for (int i = 0; i < Anim0.Length; i++)
            {
                Anim0[i].SetActive(true);
                Anim0[i].GetComponent<UITweener>().ResetToBeginning();
            }

            for (int i = 1; i <= len; i++)
            {
                if(i == 1)
                {
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                labelStar.text = (nowStar + i * deltaNum).ToString();
            }
            labelStar.text = (nowStar + starNum).ToString();

            for (int i = 0; i < Anim0.Length; i++)
            {
                Anim0[i].SetActive(false);
            }

            // Restores the scale and disables the tweener, so the next run starts from a clean
            // state.
            upObj0.transform.localScale = Vector3.one;
            upObj0.GetComponent<UITweener>().enabled = false;
            nowStar += starNum;
        }

        /// <summary>
        /// Money version of ShowStarAnim on labelMoeny with the same step rule; e.g. 150 gives step
        /// 15 and 10 ticks ending exactly at +150.
        /// </summary>
        IEnumerator ShowMoneyAnim(int moneyNum)
        {
            int num = GetDis(moneyNum);
            int deltaNum = moneyNum / num;
            int len = moneyNum / deltaNum;
            upObj1.GetComponent<UITweener>().enabled = true;
            upObj1.GetComponent<UITweener>().ResetToBeginning();
            upObj1.GetComponent<UITweener>().PlayForward();
            AnimRoot1.SetActive(true);

            for (int i = 0; i < Anim1.Length; i++)
            {
                Anim1[i].SetActive(true);
                Anim1[i].GetComponent<UITweener>().ResetToBeginning();
            }

            for (int i = 1; i <= len; i++)
            {
                if (i == 1)
                {
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                labelMoeny.text = (nowMoney + i * deltaNum).ToString();
            }
            labelMoeny.text = (nowMoney + moneyNum).ToString();

            for (int i = 0; i < Anim1.Length; i++)
            {
                Anim1[i].SetActive(false);
            }
            upObj1.transform.localScale = Vector3.one;
            upObj1.GetComponent<UITweener>().enabled = false;
            nowMoney += moneyNum;
        }
    }
}
