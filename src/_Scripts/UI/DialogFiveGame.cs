/*
 * Results screen shown after each game of a five-game series. It animates a five-point series
 * track, the rank experience bar and any money bonus from ranking up. Set repositions the actors,
 * picks win or lose visuals, snapshots the pre-game experience, rank and money, and starts the
 * coroutines. UpdateInfo reads the stored experience, writes the new rank into GameManager and
 * starts the bar animation, which on a rank-up credits the award and animates the money counter.
 * Update polls the two completion flags so that a fifth win closes straight into the final result;
 * otherwise closing fades to black into a reset or back to the start menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogFiveGame : UIDialog
    {
        public GameObject fxObj;
        public UISprite[] point;
        public GameObject thumb;
        public UISprite spriteProgress;
        public UISprite spriteProgressRed;
        public GameObject buttonContinue;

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

        public GameObject[] starAnim;
        public GameObject startObj;
        public UILabel labelStar;

        public Texture[] textureArry;
        public GameObject winObj;
        public GameObject loseObj;
        public GameObject rankObj;

        public Transform progressTs;

        /// <summary>
        /// Reset callback run by FinalClose after the fade.
        /// </summary>
        private Action _action;
        private Action _retry;

        private bool _isWin;
        private bool isFinal;

        /// <summary>
        /// Target fill of the experience bar within the current rank, from 0 to 1; it is 1 when no
        /// higher rank exists.
        /// </summary>
        private float aimExp;
        private string stepName;
        private bool isLevelUp;

        /// <summary>
        /// Snapshot taken in Set before UpdateInfo overwrites GameManager's exp and rank, so the
        /// bar can animate from the old values.
        /// </summary>
        private int preExp;
        private Rank preRank;
        private int preExpMax;
        private int preMoney;

        private int nowExp;
        private Rank nowRank;
        private int nowExpMax;
        private bool isMax;
        private int _num;

        /// <summary>
        /// overFlag0 is set when the series track animation ends and overFlag1 when the experience
        /// and any money animation ends; Update needs both for the final auto-close.
        /// </summary>
        private bool overFlag0;
        private bool overFlag1;
        private bool isOver;
        /// <summary>
        /// Set by CloseAction and by Back, so CloseAction acts at most once and not after leaving
        /// through Back.
        /// </summary>
        private bool isReturn;

        /// <summary>
        /// h is the pixel spacing between track points and ratio the bar fill per game: four gaps
        /// of 0.25 span the five points.
        /// </summary>
        private int h = 130;
        private float ratio = 0.25f;

        /// <summary>
        /// num is the 1-based game number in the series and maxWinNum drives the red bar, which is
        /// hidden after a win with maxWinNum at or below num.
        /// </summary>
        public void Set(int num, Action retryAction, Action resetAction, int maxWinNum)
        {
            _num = num;
            noBack = true;
            _action = resetAction;
            _retry = retryAction;
            Platform.ShowAdsBanner();

            if(Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            GameCamera.Instance.CameraBehaviour.SwitchResult();
            GameManager.Instance.ResetPos();
            GameManager.Instance.actorList[0].transform.position = Vector3.zero;
            GameManager.Instance.actorList[0].transform.rotation = Quaternion.identity;

            GameManager.Instance.isFive = true;

            // Actor 0 stays at the origin; actors 2 and 4 stand at x = -30 and x = 30 with z =
            // -50, and actors 1, 3 and 5 to 9 go to (0, 0, 50).
            for (int i = 1; i < 10; i++)
            {
                GameManager.Instance.actorList[i].transform.rotation = Quaternion.identity;
                if(i >=2 && i < 5 && i != 3)
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3((i - 3) * 30, 0, -50);
                }
                else
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3(0, 0, 50);
                }
                
            }

            if (GameManager.Instance.lastWinTeamType == E_TeamType.Player)
            {
                _isWin = true;

                if(maxWinNum <= num)
                {
                    spriteProgressRed.gameObject.SetActive(false);
                }

                if (!QualityManager.isShowFx())
                {
                    fxObj.SetActive(false);
                }
                // A win in game 5 ends the series: no continue button, and Update closes into the
                // final result once both animations finish.
                if (num == 5)
                {
                    isFinal = true;
                    buttonContinue.SetActive(false);
                }
                winObj.SetActive(true);


            }
            else
            {
                loseObj.SetActive(true);
                fxObj.SetActive(false);
                _isWin = false;
                GameManager.Instance.actorList[0].animatorController.PlayDelayLose();
            }
            // Anim receives a 0-based point index, so game 3 passes 2.
            StartCoroutine(Anim(num-1));

            if (maxWinNum >= 1)
            {
                // The red fill shows the furthest point reached: maxWinNum 3 gives (3 - 1) × 0.25
                // = 0.5.
                spriteProgressRed.fillAmount = (maxWinNum - 1) * ratio;
            }
            else
            {
                spriteProgressRed.gameObject.SetActive(false);
            }

            preExp = GameManager.Instance.exp;
            preRank = GameManager.Instance.rankData;
            preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            upLabelMoney.text = preMoney.ToString();

            if (_isWin)
            {
                labelStar.text = "+" + preRank.roundWin.ToString();
            }
            else
            {
                labelStar.text = "+" + preRank.roundLose.ToString();
            }
            // Rank ids pack three steps per tier: id 7 gives tier (7 - 1) / 3 = 2 and step (7 - 1)
            // % 3 = 0.
            int rankIndex = (preRank.id - 1)/3;


            HelpUtil.GetRankLogoName(rankLogo, rankIndex);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHeight(rankIndex), 0);

            int levelIndex = (preRank.id - 1) % 3;
            labelLevel.text = preRank.stepName;
            for (int i = 0; i < 3; i++)
            {
                if(i == levelIndex)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }
            // Must run after preExp and preRank are captured above, since it overwrites
            // GameManager's exp and rank.
            UpdateInfo();

            StartCoroutine(InitMoneyAnim());

            StartCoroutine(ShowAddStar());
        }

        IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);

            Vector3 pos = startObj.transform.localPosition;

            int tt = _num - 1;
            if (tt < 0)
            {
                // Same x rule as the thumb at the end of Anim: game 3 gives tt = 2 and x = 0, game
                // 1 gives tt = 0 and x = -260.
                pos.x = (tt - 1) * h;
            }
            else
            {
                pos.x = (tt - 2) * h;
            }
            

            Vector3 spritePos = progressTs.localPosition;
            // The star marker is placed 220 units above the progress track.
            pos.y = spritePos.y + 220;


            startObj.transform.localPosition = pos;

            pos = rightMoneyObj.transform.localPosition;
            pos.y = rankObj.transform.localPosition.y;

            rightMoneyObj.transform.localPosition = pos;

            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                // Each coin and star tween target is turned into its parent's local space by
                // subtracting the parent's position.
                rightMoneyAnim[i].GetComponent<TweenPosition>().to = upObj.transform.localPosition - rightMoneyAnim[i].transform.parent.transform.localPosition;
            }

            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].GetComponent<TweenPosition>().to = rankObj.transform.localPosition - starAnim[i].transform.parent.transform.localPosition;
            }

        }

        private void UpdateInfo()
        {
            nowExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            nowRank = CsvUtils.GetRankByScore(nowExp);

            // With no next rank, the bar is drawn full with the raw experience total and no
            // animation runs, so overFlag1 is set at once.
            if(CsvUtils.GetRank(preRank.id+1) == null)
            {
                labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();
                texExp.fillAmount = 1;
                texExp.mainTexture = textureArry[(preRank.id-1)/3];
                overFlag1 = true;
            }
            else
            {
                // Experience span of the old rank: rankExp 100 with the next rank at 250 gives
                // 150, and preExp 160 fills 60 / 150 = 0.4.
                preExpMax = CsvUtils.GetRank(preRank.id + 1).rankExp - preRank.rankExp;
                texExp.mainTexture = textureArry[(preRank.id - 1) / 3];
                texExp.fillAmount = (preExp - preRank.rankExp) * 1f / preExpMax;

                labelInfo.text = (preExp - preRank.rankExp) + "/" + preExpMax;

                ShowAddExp();
            }

           
            // GameManager now holds the post-game values, which a later Set takes as its pre-game
            // snapshot.
            GameManager.Instance.exp = nowExp;
            GameManager.Instance.rankData = nowRank;
            
            ShellManager.Instance.RefreshGameMenu();

        }

        void ShowAddExp()
        {
            int rankStepIndex = (nowRank.id - 1) % 3;
            int rankIndex = (nowRank.id - 1) / 3;


            // A rank-up credits the award to stored money immediately; the counter animation
            // follows later in AddMoney.
            if(nowRank.id > preRank.id)
            {
                isLevelUp = true;
                AddMoneyData();
            }
            else
            {
                isLevelUp = false;
            }

            if (CsvUtils.GetRank(nowRank.id + 1) == null)
            {
                aimExp = 1;
                isMax = true;
            }
            else
            {
                isMax = false;
                nowExpMax = CsvUtils.GetRank(nowRank.id + 1).rankExp - nowRank.rankExp;

                // Example: nowExp 300, rankExp 250 and a span of 200 give aimExp 0.25.
                aimExp = (nowExp - nowRank.rankExp) * 1f / nowExpMax;
            }



            StartCoroutine(addExp(rankIndex,rankStepIndex));
        }
        /// <summary>
        /// levelNum is the new tier and starNum its step. Fill grows by deltaTime each frame, so a
        /// full 0-to-1 sweep takes about one second.
        /// </summary>
        IEnumerator addExp(int levelNum,int starNum)
        {

            float fillAmount = texExp.fillAmount;
            if (isLevelUp)
            {
                // On a rank-up the old bar first fills to 1, then the logo, step markers and
                // texture switch to the new rank and the bar restarts from 0 toward aimExp.
                while (fillAmount < 1)
                {
                    fillAmount += Time.deltaTime;
                    texExp.fillAmount = fillAmount;
                    labelInfo.text = (int)(preExpMax * fillAmount) + "/" + preExpMax;
                    yield return null;
                }
                for (int i = 0; i < 3; i++)
                {
                    if (i == starNum)
                    {
                        levelObj[i].SetActive(true);
                    }
                    else
                    {
                        levelObj[i].SetActive(false);
                    }
                }
                labelLevel.text = nowRank.stepName;
                HelpUtil.GetRankLogoName(rankLogo, levelNum);
                rankLogo.MakePixelPerfect();
                rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHeight(levelNum), 0);

                texExp.mainTexture = textureArry[(nowRank.id - 1) / 3];

                fillAmount = 0;
                texExp.fillAmount = fillAmount;

                labelInfo.text = "0/" + nowExpMax;

                rankLogo.GetComponent<UITweener>().PlayForward();

            }

            // At the top rank aimExp is 1 and the label counts up toward the total experience
            // rather than a fraction.
            while (fillAmount < aimExp)
            {
                fillAmount += Time.deltaTime;
                texExp.fillAmount = fillAmount;
                if (isMax)
                {
                    labelInfo.text = (int)(nowExp * fillAmount) + "";
                }
                else
                {
                    labelInfo.text = (int)(nowExpMax * fillAmount) + "/" + nowExpMax;
                }
                
                yield return null;
            }

            if (isMax)
            {
                labelInfo.text = "" + nowExp;
            }
            else
            {
                // Exact final values replace the frame-stepped ones, which can pass aimExp by up
                // to one frame's step.
                labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;

                texExp.fillAmount = aimExp;
            }


            // On a rank-up, ShowAddMoney sets overFlag1 when the counter finishes.
            if (isLevelUp)
            {
                AddMoney();
            }
            else
            {
                overFlag1 = true;
            }



        }

        void AddMoneyData()
        {
            int award = nowRank.award;
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            // Stored money is updated before the analytics event records the gain of award.
            LocalDataManager.SetLocalData(LocalDataType.Money, money + award);

            Dictionary<string, object> properties = new Dictionary<string, object>()
        {
            {"useOrGain", 1}, {"gemNum", award }, {"gemPlace", 1}
        };

            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("gem_use_or_gain", properties, "");


        }

        void AddMoney()
        {
            StartCoroutine(ShowAddMoney());

        }

        private IEnumerator ShowAddMoney()
        {
            // The counter ticks in steps of award / 10 and then snaps to the exact total: award 57
            // gives step 5, 11 ticks up to +55, then +57.
            int moneyStep = (nowRank.award / 10);
            int stepCount = nowRank.award / moneyStep;
            rightLabelMoney.text = "+" + nowRank.award;
            upObj.GetComponent<UITweener>().enabled = true;
            upObj.GetComponent<UITweener>().ResetToBeginning();
            upObj.GetComponent<UITweener>().PlayForward();
            rightMoneyObj.SetActive(true);
            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].SetActive(true);
            }
            for (int i = 1; i <= stepCount; i++)
            {
                if(i == 1)
                {
                    // The first tick waits 0.6 s and each later one 0.2 s.
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                
                upLabelMoney.text = (preMoney + i * moneyStep).ToString();

            }
            upLabelMoney.text = (preMoney + nowRank.award).ToString();
            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].SetActive(false);
            }



            // Scale is reset and the pulse tween disabled so the label does not stay
            // mid-animation.
            upObj.transform.localScale = Vector3.one;
            upObj.GetComponent<UITweener>().enabled = false;

            overFlag1 = true;
        }

        IEnumerator ShowAddStar()
        {
            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].SetActive(true);
            }
            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].SetActive(false);
            }
        }

        /// <summary>
        /// num is the 0-based index of the game just played. On a win, points before num are lit,
        /// the bar grows one segment over about a second and point num scales in. On a loss, points
        /// up to num are lit, point num + 1 scales in and the bar shrinks one segment.
        /// </summary>
        IEnumerator Anim(int num)
        {
            Vector3 pos = thumb.transform.localPosition;
            float fillAmount = 0;
            float fTime = 0;
            float timeAll = 1;

            thumb.SetActive(false);

            Vector3 scale = Vector3.one;
            if (_isWin)
            {
                for (int i = 0; i < 5; i++)
                {
                    if(i < num)
                    {
                        point[i].spriteName = GetSpriteName(i, true);
                    }
                    else
                    {
                        point[i].spriteName = GetSpriteName(i, false);
                    }
                }
                if(num > 0)
                {
                    // Win example: num 2 starts at 0.25 and grows by ratio per second to about
                    // 0.5.
                    fillAmount = (num - 1) * ratio;
                    spriteProgress.fillAmount = fillAmount;
                    while (fTime < timeAll)
                    {
                        fTime += Time.deltaTime;
                        pos.x += Time.deltaTime * h;
                        fillAmount += Time.deltaTime * ratio;
                        spriteProgress.fillAmount = fillAmount;

                        yield return null;
                    }
                }

                else
                {
                    spriteProgress.fillAmount = 0;
                }

                point[num].spriteName = GetSpriteName(num, true);
                fTime = 0;
                timeAll = 0.2f;
                while (fTime < timeAll)
                {
                    fTime += Time.deltaTime;
                    // Scale grows from 0 to 1 over 0.2 s.
                    scale.x = fTime * 1 / timeAll;
                    scale.y = fTime * 1 / timeAll;
                    point[num].transform.localScale = scale;

                    yield return null;
                }
            }
            else
            {

                for (int i = 0; i < 5; i++)
                {
                    if (i <= num)
                    {
                        point[i].spriteName = GetSpriteName(i, true);
                    }
                    else
                    {
                        point[i].spriteName = GetSpriteName(i, false);
                    }
                }

                if(num >= 0)
                {
                    // Loss example: num 1 starts at 0.5 and shrinks to about 0.25.
                    fillAmount = (num + 1) * ratio;
                    spriteProgress.fillAmount = fillAmount;
                }
                else
                {
                    spriteProgress.fillAmount = 0;
                }
                

                fTime = 0;
                timeAll = 0.2f;
                while (fTime < timeAll)
                {
                    fTime += Time.deltaTime;
                    scale.x = fTime * 1 / timeAll;
                    scale.y = fTime * 1 / timeAll;

                    point[num+1].transform.localScale = scale;

                    yield return null;
                }
                if (num >= 0)
                {
                    fTime = 0;
                    timeAll = 1;
                    while (fTime < timeAll)
                    {
                        fTime += Time.deltaTime;
                        pos.x -= Time.deltaTime * h;
                        fillAmount -= Time.deltaTime * ratio;

                        spriteProgress.fillAmount = fillAmount;

                        yield return null;
                    }
                }

            }
            thumb.SetActive(true);
            pos = thumb.transform.localPosition;
            // Thumb x from the 0-based index: num 2 gives 0, and both num 0 and num -1 give -260.
            if (num < 0)
            {
                pos.x = (num - 1) * h;
            }
            else
            {
                pos.x = (num - 2) * h;
            }
            

            thumb.transform.localPosition = pos;

            if (!isFinal)
            {
                buttonContinue.SetActive(true);
            }

            // Marks the track animation done for Update.
            overFlag0 = true;

        }

        void Update()
        {
            // Only a fifth win closes automatically; other outcomes wait for the continue or back
            // button.
            if (!isOver && _isWin && isFinal && overFlag0 && overFlag1)
            {
                isOver = true;
                ShellManager.Instance.ShowDialogResult(true);
                GameManager.Instance.isFive = false;
                Close();
            }
        }

        string GetSpriteName(int num,bool isGet)
        {
            // Index 4, the last point, has its own sprite pair while the others share one; isGet
            // picks the lit sprite of the pair.
            if(num == 4)
            {
                if (isGet)
                {
                    return "xingxing";
                }
                else
                {
                    return "xingxingan";
                }
            }
            else
            {
                if (isGet)
                {
                    return "liangdian";
                }
                else
                {
                    return "liangdian2";
                }
            }
            

        }

        public override void CloseAction()
        {
            // Acts at most once and never after the final game; after the interstitial request it
            // fades through PlayBlack into FinalClose.
            if (!isFinal && !isReturn)
            {
                AdManager.Instance.ShowInterstitialAd();
                isReturn = true;
                if (!isReturn)
                {
                    ShellManager.Instance.PlayBlackDelay(FinalClose,1);
                    return;
                }
                ShellManager.Instance.PlayBlack(FinalClose,1);
            }
        }

        private void FinalClose()
        {
            // Slows game time almost to a stop before the reset action runs.
            Time.timeScale = 0.0001f;
            if(_action != null)
                _action();
            GameManager.Instance.isFive = false;
            Close();
        }

        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // Back runs only if the player confirms in the quit dialog.
            ShellManager.Instance.ShowDialogQuitGame(Back);
        }

        private void Back()
        {
            isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            
            // When an interstitial is shown, the delayed fade variant is used before FinalBack.
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalBack,0);
                return;
            }
            ShellManager.Instance.PlayBlack(FinalBack,0);
        }

        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            // The shell is flagged that the game has ended before it switches to the start menu.
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }

    }
}
