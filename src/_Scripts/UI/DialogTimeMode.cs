/*
 * Result dialog for a timed round. It shows both scores and a win or lose banner, then animates
 * the rank experience bar from the values held before the round to the values now stored. When the
 * rank id has risen, it adds that rank's money award. Set records the previous exp, rank and money
 * and then calls UpdateInfo, which reads the stored exp, looks up the current rank and, through
 * ShowAddExp, starts addExp; a rank rise chains into ShowAddMoney. A rewarded video (DoubleAction,
 * then AdDone) makes the current values the new starting point and runs UpdateInfo again, while
 * Update counts down how long the ad button stays visible.
 */
namespace _Scripts.UI
{
    using _UIBase;
    using CsvData;
    using CsvDataUtil;
    using System;
    using System.Collections;
    using UnityEngine;

    public class DialogTimeMode : UIDialog
    {
        public GameObject fxObj;
        public GameObject buttonContinue;
        public GameObject buttonAd;
        public UILabel labelLevel;
        public UILabel labelInfo;
        public UITexture texExp;
        public UISprite rankLogo;
        public GameObject[] levelObj;
        public GameObject upObj;
        public UILabel upLabelMoney;
        public GameObject rightMoneyObj;
        public UILabel rightLabelMoney;
        public GameObject[] rightMoneyAnim;
        public Texture[] textureArry;
        public GameObject winObj;
        public GameObject loseObj;
        public GameObject rankObj;
        public UILabel labelNum;
        public GameObject starObj;
        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public UILabel labelScore0;
        public UILabel labelScore1;
        public UITexture spriteAd;
        private Action _action;
        /// <summary>
        /// Target fill of the bar within the current rank, from 0 to 1; ShowAddExp sets it to 1
        /// when no next rank exists.
        /// </summary>
        private float aimExp;
        /// <summary>
        /// Set by ShowAddExp when the rank id rose; addExp then first fills the old bar and swaps
        /// the rank visuals before filling the new one.
        /// </summary>
        private bool isLevelUp;
        /// <summary>
        /// The pre fields hold the state the bar animates from; AdDone overwrites them with the now
        /// fields so a second UpdateInfo starts where the first ended.
        /// </summary>
        private int preExp;
        private Rank preRank;
        private int preExpMax;
        private int preMoney;
        private int nowExp;
        private Rank nowRank;
        /// <summary>
        /// Experience span between the current rank and the next one.
        /// </summary>
        private int nowExpMax;
        /// <summary>
        /// True when the current rank has no successor; labels then show raw exp instead of a
        /// fraction.
        /// </summary>
        private bool isMax;
        private bool _isWin;
        private int rewardStarNum;
        /// <summary>
        /// Seconds left for the ad button, taken from GameManager adTime and counted down in
        /// Update.
        /// </summary>
        private float fTime;
        /// <summary>
        /// Once set, CloseAction does nothing, so the exit transition starts at most once from that
        /// path.
        /// </summary>
        private bool isReturn;
        /// <summary>
        /// Set on the first DoubleAction press, so the video can be requested only once.
        /// </summary>
        private bool isDouble;

        private void Adinit()
        {
        }

        /// <summary>
        /// Adds 0.2 to the helper's logo scale.
        /// </summary>
        private float GetScale(int levelNum) => 
            (HelpUtil.GetRankLogoScale(levelNum) + 0.2f);

        /// <summary>
        /// Centres the continue button at x = 0 and hides the ad button.
        /// </summary>
        private void HideAd()
        {
            Vector3 localPosition = this.buttonContinue.transform.localPosition;
            localPosition.x = 0f;
            this.buttonContinue.transform.localPosition = localPosition;
            this.buttonAd.SetActive(false);
        }

        /// <summary>
        /// The fill grows by Time.deltaTime each frame, so a full bar takes about one second and
        /// aimExp 0.5 about half a second. On a level up the old bar is filled to 1 first, then the
        /// step marker, name, logo, texture and fill are switched to the new rank, which starts at
        /// 0.
        /// </summary>
        private IEnumerator addExp(int levelNum, int starNum)
        {
            float fillAmount = this.texExp.fillAmount;
            if (this.isLevelUp)
            {
                while (fillAmount < 1f)
                {
                    fillAmount += Time.deltaTime;
                    this.texExp.fillAmount = fillAmount;
                    this.labelInfo.text = ((int) (this.preExpMax * fillAmount)) + "/" + this.preExpMax;
                    yield return null;
                }
                // Only the marker for the new step stays active; levelObj needs at least three
                // entries.
                for (int i = 0; i < 3; i++)
                {
                    if (i == starNum)
                    {
                        this.levelObj[i].SetActive(true);
                    }
                    else
                    {
                        this.levelObj[i].SetActive(false);
                    }
                }
                this.labelLevel.text = this.nowRank.stepName;
                HelpUtil.GetRankLogoName(this.rankLogo, levelNum);
                this.rankLogo.MakePixelPerfect();
                float scale = this.GetScale(levelNum);
                this.rankLogo.transform.localScale = new Vector3(scale, scale, scale);
                // Rank ids come in tiers of three, so ids 1 to 3 use texture 0 and ids 4 to 6 use
                // texture 1.
                this.texExp.mainTexture = this.textureArry[(this.nowRank.id - 1) / 3];
                fillAmount = 0f;
                this.texExp.fillAmount = fillAmount;
                this.labelInfo.text = "0/" + this.nowExpMax;
                this.rankLogo.GetComponent<TweenScale>().to = new Vector3(scale, scale, scale);
                this.rankLogo.GetComponent<UITweener>().PlayForward();
            }
            while (fillAmount < this.aimExp)
            {
                fillAmount += Time.deltaTime;
                this.texExp.fillAmount = fillAmount;
                if (this.isMax)
                {
                    this.labelInfo.text = ((int) (this.nowExp * fillAmount)).ToString();
                }
                else
                {
                    this.labelInfo.text = ((int) (this.nowExpMax * fillAmount)) + "/" + this.nowExpMax;
                }
                yield return null;
            }
            if (this.isMax)
            {
                this.labelInfo.text = this.nowExp.ToString();
            }
            else
            {
                // The exact text and fill are written again because the loop can overshoot aimExp
                // by one frame's step; for example nowExp 150, rankExp 100 and nowExpMax 200 give
                // "50/200" and a fill of 0.25.
                this.labelInfo.text = (this.nowExp - this.nowRank.rankExp) + "/" + this.nowExpMax;
                this.texExp.fillAmount = this.aimExp;
            }
            // Money animates only after the bar has finished, and only when the rank rose.
            if (this.isLevelUp)
            {
                this.AddMoney();
            }
        }

        /// <summary>
        /// Plays the star tween and then, rewardStarNum times, waits one tween duration and
        /// rewrites labelNum. Afterwards it resets the scale and disables the tween.
        /// </summary>
        private IEnumerator addStar()
        {
            int num = this.rewardStarNum;
            this.starObj.GetComponent<UITweener>().enabled = true;
            this.starObj.GetComponent<UITweener>().ResetToBeginning();
            this.starObj.GetComponent<UITweener>().PlayForward();
            float dur = this.starObj.GetComponent<UITweener>().duration;
            for (int i = 1; i <= num; i++)
            {
                yield return new WaitForSeconds(dur);
                this.labelNum.text = "+" + (num + i).ToString();
            }
            this.starObj.transform.localScale = Vector3.one;
            this.starObj.GetComponent<UITweener>().enabled = false;
        }

        private void AddMoney()
        {
            base.StartCoroutine(this.ShowAddMoney());
        }

        /// <summary>
        /// Adds the current rank's award to the stored money. ShowAddExp calls it before any
        /// animation, so the stored value is already final while ShowAddMoney counts up from
        /// preMoney.
        /// </summary>
        private void AddMoneyData()
        {
            int award = this.nowRank.award;
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money, money + award);
        }

        /// <summary>
        /// Runs when the rewarded video completes. It logs success, asks the status manager for
        /// ResultRound with the stored win flag, and stops running animations so a half-played bar
        /// stops writing.
        /// </summary>
        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            GameManager.Instance.statusManager.ResultRound(this._isWin);
            base.StopAllCoroutines();
            // The current values become the starting point, so the following UpdateInfo animates
            // from what is on screen to the exp stored now.
            if (this.nowRank != null)
            {
                this.preRank = this.nowRank;
                this.preExp = this.nowExp;
                this.preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            }
            this.UpdateInfo();
            base.StartCoroutine(this.addStar());
            this.HideAd();
            // The same ad event is logged under a different title for the normal and the timed
            // mode.
            if (GameManager.Instance.modeManager.type == E_ModeStateType.Game)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
            }
        }

        /// <summary>
        /// Leaves the match for the start menu. The delayed black transition is used when an
        /// interstitial was shown, the plain one otherwise, and both end in FinalBack.
        /// </summary>
        private void Back()
        {
            this.isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(this.FinalBack, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(this.FinalBack, 0);
            }
        }

        /// <summary>
        /// Passes Back to the quit dialog as its callback instead of leaving directly.
        /// </summary>
        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.ShowDialogQuitGame(this.Back);
        }

        /// <summary>
        /// Guarded by isReturn so repeated close requests start only one exit.
        /// </summary>
        public override void CloseAction()
        {
            if (!this.isReturn)
            {
                this.isReturn = true;
                // A win hands the stored action to the time-way dialog and closes this one at
                // once; a loss hides the banner and goes through a black transition to
                // LoseGameClose.
                if (this._isWin)
                {
                    ShellManager.Instance.ShowDialogTimeWay(this._action);
                    this.Close();
                }
                else
                {
                    Platform.HideAdsBanner();
                    if (Platform.ShowAdsInterstitialCustom())
                    {
                        ShellManager.Instance.PlayBlackDelay(this.LoseGameClose, 0);
                    }
                    else
                    {
                        ShellManager.Instance.PlayBlack(this.LoseGameClose, 0);
                    }
                }
            }
        }

        public void DoubleAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (!this.isDouble)
            {
                this.isDouble = true;
                // No video plays when none is ready, yet isDouble is already set.
                if (Platform.IsVideoAdsReady())
                {
                    Platform.ShowVideoAds(this.AdDone);
                }
            }
        }

        /// <summary>
        /// Clears isFive, closes the dialog, marks the game as ended and shows the start menu.
        /// </summary>
        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            this.Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }

        /// <summary>
        /// Waits 0.1 s before reading positions. It then puts the money block 25 units above the
        /// rank block and aims each coin tween at upObj, measured from the coin's parent position.
        /// </summary>
        private IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);
            Vector3 localPosition = this.rightMoneyObj.transform.localPosition;
            localPosition.y = this.rankObj.transform.localPosition.y + 25f;
            this.rightMoneyObj.transform.localPosition = localPosition;
            for (int i = 0; i < this.rightMoneyAnim.Length; i++)
            {
                this.rightMoneyAnim[i].GetComponent<TweenPosition>().to = this.upObj.transform.localPosition - this.rightMoneyAnim[i].transform.parent.transform.localPosition;
            }
        }

        private void LoseGameClose()
        {
            GameManager.Instance.HideAllActor();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            this.Close();
        }

        /// <summary>
        /// Rank ids are grouped three per tier; for id 5, levelNum is 4 / 3 = 1 and starNum is 4 %
        /// 3 = 1.
        /// </summary>
        private void ShowAddExp()
        {
            int levelNum = (this.nowRank.id - 1) / 3;
            int starNum = (this.nowRank.id - 1) % 3;
            if (this.nowRank.id > this.preRank.id)
            {
                this.isLevelUp = true;
                this.AddMoneyData();
            }
            else
            {
                this.isLevelUp = false;
            }
            // No next rank means the top rank, so the bar is shown full.
            if (CsvUtils.GetRank(this.nowRank.id + 1) == null)
            {
                this.aimExp = 1f;
                this.isMax = true;
            }
            else
            {
                this.isMax = false;
                // For example rankExp 100 and a next rank at 300 give nowExpMax 200, and nowExp
                // 150 gives aimExp 50 / 200 = 0.25.
                this.nowExpMax = CsvUtils.GetRank(this.nowRank.id + 1).rankExp - this.nowRank.rankExp;
                this.aimExp = (this.nowExp - this.nowRank.rankExp) * 1f / this.nowExpMax;
            }
            base.StartCoroutine(this.addExp(levelNum, starNum));
        }

        /// <summary>
        /// Counts the money label from preMoney upward in steps of award / 10, first after 0.6 s
        /// and then every 0.2 s. With award 50 the step is 5 over 10 steps, about 2.4 s in total.
        /// </summary>
        private IEnumerator ShowAddMoney()
        {
            int moneyStep = this.nowRank.award / 10;
            int len = this.nowRank.award / moneyStep;
            this.rightLabelMoney.text = "+" + this.nowRank.award;
            this.upObj.GetComponent<UITweener>().enabled = true;
            this.upObj.GetComponent<UITweener>().ResetToBeginning();
            this.upObj.GetComponent<UITweener>().PlayForward();
            this.rightMoneyObj.SetActive(true);
            for (int i = 0; i < this.rightMoneyAnim.Length; i++)
            {
                this.rightMoneyAnim[i].SetActive(true);
            }
            for (int j = 1; j <= len; j++)
            {
                if (j == 1)
                {
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                this.upLabelMoney.text = (this.preMoney + (j * moneyStep)).ToString();
            }
            // The exact total is written last because the integer steps can stop short; award 57
            // gives step 5 over 11 steps, reaching 55, and then 57.
            this.upLabelMoney.text = (this.preMoney + this.nowRank.award).ToString();
            for (int k = 0; k < this.rightMoneyAnim.Length; k++)
            {
                this.rightMoneyAnim[k].SetActive(false);
            }
            this.upObj.transform.localScale = Vector3.one;
            this.upObj.GetComponent<UITweener>().enabled = false;
        }

        /// <summary>
        /// Opens the ad reward dialog for the index and hides the ad button. It sets AdFlag0 for
        /// index 0 and AdFlag1 for any other index.
        /// </summary>
        private void ShowDialogAd(int index)
        {
            ShellManager.Instance.ShowDialogAdReward(index, 0);
            this.HideAd();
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
        /// Fills the dialog for a finished round. The pre fields must be assigned before UpdateInfo
        /// runs, because UpdateInfo compares them with the stored exp.
        /// </summary>
        public void Set(Action action, bool isWin, int score0, int score1)
        {
            this.noBack = true;
            this._isWin = isWin;
            this._action = action;
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            this.StartPlayerAnim();
            this.labelScore0.text = score0.ToString();
            this.labelScore1.text = score1.ToString();
            string playerResource = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            // The background sprite name is the role resource with "BM_" removed, appended to a
            // fixed prefix.
            this.spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + playerResource.Replace("BM_", string.Empty);
            string enemyResource = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            this.spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemyResource.Replace("BM_", string.Empty);
            if (this._isWin)
            {
                // On a win the effect stays on only when quality settings allow it; on a loss it
                // is always off.
                if (!QualityManager.isShowFx())
                {
                    this.fxObj.SetActive(false);
                }
                this.winObj.SetActive(true);
            }
            else
            {
                this.loseObj.SetActive(true);
                this.fxObj.SetActive(false);
                GameManager.Instance.actorList[0].animatorController.PlayDelayLose();
            }
            this.preExp = GameManager.Instance.exp;
            this.preRank = GameManager.Instance.rankData;
            this.preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            this.upLabelMoney.text = this.preMoney.ToString();
            // Stars come from the previous rank: roundAdd on a win, roundLose on a loss.
            this.rewardStarNum = !this._isWin ? this.preRank.roundLose : this.preRank.roundAdd;
            this.labelNum.text = "+" + this.rewardStarNum;
            int levelNum = (this.preRank.id - 1) / 3;
            HelpUtil.GetRankLogoName(this.rankLogo, levelNum);
            this.rankLogo.MakePixelPerfect();
            float scale = this.GetScale(levelNum);
            this.rankLogo.transform.localScale = new Vector3(scale, scale, scale);
            int rankStepIndex = (this.preRank.id - 1) % 3;
            this.labelLevel.text = this.preRank.stepName;
            for (int i = 0; i < 3; i++)
            {
                if (i == rankStepIndex)
                {
                    this.levelObj[i].SetActive(true);
                }
                else
                {
                    this.levelObj[i].SetActive(false);
                }
            }
            this.UpdateInfo();
            base.StartCoroutine(this.InitMoneyAnim());
            // Starts the ad-button countdown; with no video ready the button is hidden at once.
            this.fTime = GameManager.Instance.adTime;
            if (Platform.IsVideoAdsReady())
            {
                this.Adinit();
            }
            else
            {
                this.HideAd();
            }
        }

        /// <summary>
        /// Switches the camera and resets the actors, placing actor 0 at the origin facing forward.
        /// It needs at least ten actors.
        /// </summary>
        private void StartPlayerAnim()
        {
            GameCamera.Instance.CameraBehaviour.SwitchTime();
            GameManager.Instance.ResetPos();
            GameManager.Instance.actorList[0].transform.position = Vector3.zero;
            GameManager.Instance.actorList[0].transform.rotation = Quaternion.identity;
            for (int i = 1; i < 10; i++)
            {
                GameManager.Instance.actorList[i].transform.rotation = Quaternion.identity;
                // Actors 2 and 4 go to x = -30 and x = 30 at z = -50; actors 1, 3 and 5 to 9 go to
                // (0, 0, 50).
                if ((i >= 2) && ((i < 5) && (i != 3)))
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3((i - 3) * 30f, 0f, -50f);
                }
                else
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3(0f, 0f, 50f);
                }
            }
        }

        /// <summary>
        /// While time remains, the ad sprite's fill shows the remaining fraction, for example 2 of
        /// 5 s gives 0.4. Below 1% it is shown empty, and the button is hidden when the count
        /// reaches zero.
        /// </summary>
        private void Update()
        {
            if (this.fTime > 0f)
            {
                this.fTime -= Time.deltaTime;
                if (this.fTime <= 0f)
                {
                    this.HideAd();
                }
                if ((this.fTime / GameManager.Instance.adTime) < 0.01f)
                {
                    this.spriteAd.fillAmount = 0f;
                }
                else
                {
                    this.spriteAd.fillAmount = this.fTime / GameManager.Instance.adTime;
                }
            }
        }

        /// <summary>
        /// Reads the stored exp and its rank. If the previous rank has no successor, the bar is
        /// shown full with raw exp and no animation runs. Otherwise the bar shows the previous
        /// progress and ShowAddExp animates it. The new values are written back to GameManager, so
        /// the next result starts from them.
        /// </summary>
        private void UpdateInfo()
        {
            this.nowExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            this.nowRank = CsvUtils.GetRankByScore(this.nowExp);
            if (CsvUtils.GetRank(this.preRank.id + 1) == null)
            {
                this.labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();
                this.texExp.fillAmount = 1f;
                this.texExp.mainTexture = this.textureArry[(this.preRank.id - 1) / 3];
            }
            else
            {
                this.preExpMax = CsvUtils.GetRank(this.preRank.id + 1).rankExp - this.preRank.rankExp;
                this.texExp.mainTexture = this.textureArry[(this.preRank.id - 1) / 3];
                // For example preExp 120, rankExp 100 and preExpMax 200 give a fill of 0.1 and the
                // text "20/200".
                this.texExp.fillAmount = ((this.preExp - this.preRank.rankExp) * 1f) / this.preExpMax;
                this.labelInfo.text = (this.preExp - this.preRank.rankExp) + "/" + this.preExpMax;
                this.ShowAddExp();
            }
            GameManager.Instance.exp = this.nowExp;
            GameManager.Instance.rankData = this.nowRank;
            ShellManager.Instance.RefreshGameMenu();
        }
    }
}
