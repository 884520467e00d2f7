/*
 * Shows the end-of-league-match result screen: the progress bar, the reward totals, and a six-row
 * window of the fake league table that animates the player's move from oldRank to nowRank. Set
 * builds the rows and starts AnimShow, which reveals the sections in turn and then calls AdInit to
 * offer either a video ad (a five-times reward) or continue/shop buttons. The first close, shop or
 * ad/no press runs UpdateInfo, which plays the rank, coin and countdown animations and sets
 * isUpdate. A later close or shop press goes through LeaveGame, DelayClose and FinalBack to a
 * menu. isStartShow, isClose and isUpdate gate which of these steps a button press can trigger.
 */
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using DG.Tweening;
using ThinkingAnalytics;
using UnityEngine;
using UnityEngine.Rendering;

namespace _Scripts.UI
{
    public class DialogResultProgress : UIDialog
    {
        /// <summary>
        /// Parent for the six instantiated RankLeagueResult rows.
        /// </summary>
        public GameObject root;
        private GameObject prefab;

        private int leagueLevel;
        private int oldRank;
        private int nowRank;
        /// <summary>
        /// flag, icon and aiName hold one entry per AI opponent in rank order with the player left
        /// out; SetInit and FinishUp index them by that AI slot.
        /// </summary>
        private int[] flag;
        private int[] icon;
        private int[] aiName;

        private List<RankLeagueResult> itemList = new List<RankLeagueResult>();

        private LeagueConfig config;
        /// <summary>
        /// Local positions of the six rows, spaced 74 units apart, used as spring targets when rows
        /// swap places.
        /// </summary>
        private Vector3[] pos;

        /// <summary>
        /// Scrolling background strips animated by anim() while the rank changes.
        /// </summary>
        public GameObject[] bg;

        public GameObject buttonAd;
        public GameObject buttonNo;
        public GameObject buttonContinue;
        public GameObject buttonShop;
        public UISprite progress;
        public UILabel labelProgress;


        public GameObject[] card;

        public GameObject[] bgTex;

        public GameObject bgLight;

        public UISprite spriteMoney;
        public UILabel labelMoney;
        public UISprite spriteStar;
        public UILabel labelStar;
        public UISprite spriteLevel;
        public UILabel labelLevelName;
        public UILabel labelLevelReward;

        public UILabel labelReward0;
        public Transform spriteMoneyReward;
        public UILabel labelReward1;

        public GameObject progressRoot;
        public GameObject midRoot;
        public GameObject downRoot;
        public UILabel labelInfo;
        public UITweener upgradeTween;
        #region 新的ui
        public bool isNewDialog;

        public GameObject newRoot;

        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public UILabel labelScore0;
        public UILabel labelScore1;
        #endregion
        /// <summary>
        /// Bonus coins for the current league level, paid out by ShowUgrade.
        /// </summary>
        private int levelRewardNum;
        /// <summary>
        /// True while AnimShow is running; CloseAction and ShopAction ignore presses during that
        /// time.
        /// </summary>
        private bool isStartShow;
        /// <summary>
        /// preRatio is the start fill and ratio the end fill of the progress bar, both kept in 0..1
        /// by UpdateProgress.
        /// </summary>
        private float preRatio;
        private float ratio;
        /// <summary>
        /// Set by UpdateInfo; after that, LeaveGame closes the dialog instead of playing the reward
        /// step again.
        /// </summary>
        private bool isUpdate;
        /// <summary>
        /// Row slot (nowRank - 1) the player's row springs to when it moves up.
        /// </summary>
        private int animIndex;
        /// <summary>
        /// Row in itemList that shows the player, set by SetInit.
        /// </summary>
        private int playerIndex;
        private Vector3 bgPos;
        /// <summary>
        /// isClose blocks further close and shop presses. isStart picks the menu: true for the
        /// start menu, false for the shop menu. isOpenAd records that the video reward was taken.
        /// </summary>
        private bool isClose;
        private bool isStart;
        private bool isOpenAd;
        /// <summary>
        /// Entry point called once when the dialog opens. It fills the labels from GameManager's
        /// league results, builds the rows and starts AnimShow; it must run before any button can
        /// do anything useful.
        /// </summary>
        public void Set()
        {
            noBack = true;
            int cardNum = LocalDataManager.GetLocalData(LocalDataType.CardNum);
            // Shows as many of the three card objects as CardNum says. For example, CardNum 2
            // enables card[0] and card[1].
            for (int i = 0; i < 3; i++)
            {
                if (i < cardNum)
                {
                    card[i].SetActive(true);
                }
                else
                {
                    card[i].SetActive(false);
                }
            }

            // A leagueSceneNum of -1 selects bgTex[3]. Any other value selects
            // bgTex[leagueSceneNum - 2], so scene 2 maps to bgTex[0].
            if (GameManager.Instance.leagueSceneNum == -1)
            {
                labelInfo.text = "获得更多钻石";
                bgTex[3].SetActive(true);
            }
            else
            {
                bgLight.SetActive(true);
                bgTex[GameManager.Instance.leagueSceneNum - 2].SetActive(true);
            }

            labelReward0.text = GameManager.Instance.leagueStarNum.ToString();
            labelReward1.text = GameManager.Instance.leagueRewardNum.ToString();
            labelMoney.text = GameManager.Instance.leagueMoney.ToString();
          
            labelStar.text = GameManager.Instance.leagueExp.ToString();

            int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            // The rank logo index is zero-based, so league level 1 uses logo 0; the halved scale
            // is set after MakePixelPerfect so that native sizing does not override it.
            HelpUtil.GetRankLogoName(spriteLevel,leagueLevel-1);
            spriteLevel.MakePixelPerfect();
            spriteLevel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            labelLevelName.text = CsvUtils.GetLeagueConfig(leagueLevel).stepName + " League";

            levelRewardNum = CsvUtils.GetLeagueReward(leagueLevel);
            labelLevelReward.text = CsvUtils.GetLeagueReward(leagueLevel).ToString();

            prefab = Resources.Load("UI/Item/RankLeagueResult") as GameObject;

            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);

            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            oldRank = GameManager.Instance.fakeRankManager.oldRank;

            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);

            // Rows stack downward from the root: row i sits at y = -74 * i, so row 5 is at -370.
            int offset = 74;
            pos = new Vector3[6];
            for (int i = 0; i < 6; i++)
            {
                GameObject g = Instantiate(prefab);
                g.transform.parent = root.transform;
                g.transform.localScale = Vector3.one;
                g.transform.localPosition = new Vector3(0f, -offset * i, 0f);

                itemList.Add(g.GetComponent<RankLeagueResult>());
                pos[i] = g.transform.localPosition;
            }

            // Builds the window around the old rank. For ranks 1 to 5 it shows ranks 1..6.
            // Otherwise it shows the six ranks ending at oldRank, with the player on the bottom
            // row; for example, oldRank 9 gives delta 3 and ranks 4..9.
            if (oldRank < 6)
            {
                SetInit(0, oldRank);
            }
            else
            {
                SetInit(oldRank - 6, oldRank);
            }

            StartCoroutine(AnimShow());

            AdManager.Instance.ShowInterstitialAd();

            int fiveWin = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0);

            // Sets WinRateFlag once, when rating is not yet done and FiveWin has reached 3.
            if (!LocalDataManager.GetLocalData(LocalDataType.Rate, false) && fiveWin >= 3 &&
                !LocalDataManager.GetLocalData(LocalDataType.WinRateFlag, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.WinRateFlag, true);
            }
            
            #region First Result
            // The PlayerPrefs key makes this tutorial step get tracked only on the first result
            // screen ever shown.
            if (PlayerPrefs.GetInt("isFirstResult", 1) == 1)
            {
                PlayerPrefs.SetInt("isFirstResult", 0);
                Dictionary<string, object> properties = new Dictionary<string, object>
                {
                    { "tutorial_step", 12 }
                };
                ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
            }
            #endregion

            #region In level
            var properties2 = new Dictionary<string, object>
            {
                { "level_first", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) },
                { "ispassed", 1 }
            };
            ThinkingAnalyticsAPI.Track("InLevell", properties2, "");
            #endregion
        }

        /// <summary>
        /// flag false hides both continue and shop. flag true shows continue, and also shows shop
        /// only when stored money is at least CsvUtils.GetRandomNum() and isSp is false; continue
        /// then moves down 56 units to make room.
        /// </summary>
        private void SetContinue(bool flag, bool isSp= false)
        {
            if (!flag)
            {
                buttonContinue.SetActive(false);
                buttonShop.SetActive(false);
            }
            else
            {
                buttonContinue.SetActive(true);
                int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
                var randomNum = CsvUtils.GetRandomNum();
                if (money >= randomNum && !isSp)
                {
                    buttonShop.SetActive(true);
                    buttonContinue.transform.localPosition = new Vector3(0f, -56f, 0f);
                }
                else
                {
                    buttonShop.SetActive(false);
                    buttonContinue.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// In the Windows editor, or when a video ad is ready, it offers the ad and the no-thanks
        /// buttons. Otherwise it shows continue without the shop, because isSp is true.
        /// </summary>
        private void AdInit()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                SetContinue(false);
                buttonAd.SetActive(true);
                buttonNo.SetActive(true);
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    SetContinue(false);
                    buttonAd.SetActive(true);
                    buttonNo.SetActive(true);
                }
                else
                {
                    SetContinue(true, true);
                    buttonAd.SetActive(false);
                    buttonNo.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Derives the bar's before and after fill from the scene progress. For example, progress 3
        /// with a max of 10 gives preRatio 0.2 and ratio 0.3. A progress of 0 is drawn as a full
        /// bar filling from 0 to 1.
        /// </summary>
        private void UpdateProgress()
        {
            var currentProgress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
            var maxLevel = CsvUtils.GetProgressMax(LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0));

            ratio = currentProgress * 1f / maxLevel;
            if (currentProgress == 0)
            {
                preRatio = 0;
                ratio = 1;
            }
            else
            {
                preRatio = (currentProgress - 1) * 1f / maxLevel;
            }

            preRatio = Mathf.Clamp01(preRatio);
            ratio = Mathf.Clamp01(ratio);
        }

        /// <summary>
        /// Reveal sequence: everything is hidden, then after 0.3 s the score or progress section
        /// appears and the bar animates. The mid section follows after 0.1 s in the new layout or
        /// 0.5 s in the old one, then the bottom section 0.8 s later, and finally the ad or
        /// continue buttons.
        /// </summary>
        private IEnumerator AnimShow()
        {
            isStartShow = true;
            if (isNewDialog)
            {
                newRoot.SetActive(false);
            }
            progressRoot.SetActive(false);
            midRoot.SetActive(false);
            downRoot.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            if (isNewDialog)
            {
                newRoot.SetActive(true);
                var player = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer);
                var enemy = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy);
                // Sprite names are built from each role's resource name with its "BM_" prefix
                // removed.
                spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + player.resource.Replace("BM_", string.Empty);
                spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemy.resource.Replace("BM_", string.Empty);
                labelScore0.text = GameManager.Instance.leagueScore0.ToString();
                labelScore1.text = GameManager.Instance.leagueScore1.ToString();
            }
            else
            {
                progressRoot.SetActive(true);
            }

            float time = 0;
            float len = 0.5f;
            UpdateProgress();
            // When ShellManager.isShowBox is set, the 0.5 s fill animation is skipped and the bar
            // jumps straight to ratio.
            if (!ShellManager.Instance.isShowBox)
            {
                labelProgress.text = ((int)(preRatio * 100)) + "%";
                progress.fillAmount = preRatio;
                while (time < len)
                {
                    time += Time.deltaTime;
                    // Linear interpolation over len seconds. time can pass len on the last frame,
                    // so the exact ratio is written again after the loop.
                    float current = preRatio + (ratio - preRatio) * time / len;
                    labelProgress.text = ((int)(current * 100)) + "%";
                    progress.fillAmount = current;
                    yield return null;
                }
            }

            labelProgress.text = Mathf.FloorToInt(ratio * 100) + "%";
            progress.fillAmount = ratio;
            if (isNewDialog)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }

            midRoot.SetActive(true);

            yield return new WaitForSeconds(0.8f);
            downRoot.SetActive(true);

            AdInit();

            isStartShow = false;
        }

        /// <summary>
        /// Shows the no-thanks button again unless the video reward has already been taken.
        /// </summary>
        private void ShowContinue()
        {
            if (!isOpenAd)
            {
                buttonNo.SetActive(true);
            }
        }

        /// <summary>
        /// Reward step, reached through NoAction, AdDone or the first LeaveGame. If the rank
        /// changed, it redraws the window at the old rank and animates the move. Otherwise it only
        /// refreshes the player's row. Then it flies the coins and counts down the reward labels.
        /// </summary>
        private void UpdateInfo()
        {
            isUpdate = true;
            if (nowRank != oldRank)
            {
                if (oldRank < 6)
                {
                    SetInit(0, oldRank);
                }
                else
                {
                    SetInit(oldRank - 6, oldRank);
                }

                StartAnim();
            }
            else
            {
                UpdatePlayerStartNum();
            }

            
            // Reaching rank 1 below league level 7 also plays the upgrade tween after 1 s and pays
            // the league bonus after 2 s. Invoke finds both methods by name, so renaming them
            // stops these calls.
            if (nowRank == 1)
            {
                if (LocalDataManager.GetLocalData(LocalDataType.LeagueLevel) != 7)
                {
                    ShellManager.Instance.ShowCoin(spriteMoneyReward, GameManager.Instance.leagueMoney,
                        GameManager.Instance.leagueRewardNum, labelMoney, spriteMoney, true);
                    Invoke("ShowMidAnim", 1f);
                    Invoke("ShowUgrade", 2f);
                }
                else
                {
                    ShellManager.Instance.ShowCoin(spriteMoneyReward, GameManager.Instance.leagueMoney,
                        GameManager.Instance.leagueRewardNum, labelMoney, spriteMoney, false);
                }
            }
            else
            {
                ShellManager.Instance.ShowCoin(spriteMoneyReward, GameManager.Instance.leagueMoney,
                    GameManager.Instance.leagueRewardNum,labelMoney,spriteMoney,false);
            }

            StartCoroutine(ReduceMoneyAndExp());
        }

        /// <summary>
        /// After 0.5 s, counts both reward labels down to zero over 0.5 s. For example, 20 stars at
        /// 0.25 s show (0.25 / 0.5) * 20 = 10. The labels are forced to "0" at the end because time
        /// can overshoot len.
        /// </summary>
        private IEnumerator ReduceMoneyAndExp()
        {
            yield return new WaitForSeconds(0.5f);
            float time = 0;
            float len = 0.5f;
            while (time<len)
            {
                time += Time.deltaTime;
                labelReward0.text = "" + ((int) ((len - time) / len * GameManager.Instance.leagueStarNum));
                labelReward1.text = "" + ((int) ((len - time) / len * GameManager.Instance.leagueRewardNum));
                yield return null;
            }

            labelReward0.text = "0";
            labelReward1.text = "0";
        }

        public void ShowMidAnim()
        {
            upgradeTween.PlayForward();
        }

        /// <summary>
        /// Flies levelRewardNum coins from the reward label onto a display that already includes
        /// the match coins, resets the fake league, adds the bonus to stored Money, and shows
        /// continue and possibly shop.
        /// </summary>
        public void ShowUgrade()
        {
            ShellManager.Instance.ShowCoin(labelLevelReward.transform, GameManager.Instance.leagueMoney+
                                                                        GameManager.Instance.leagueRewardNum, 
                levelRewardNum,labelMoney,spriteMoney,false);
            GameManager.Instance.fakeRankManager.InitNewLeague();
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money, money + levelRewardNum);
            SetContinue(true);
        }

        private void UpdatePlayerStartNum()
        {
            int roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
            int exp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
            // The player's row uses icon roleId + 6 and the saved LeagueExp instead of a score
            // from the rank manager.
            itemList[playerIndex].Set(nowRank, "玩家", 0, (roleId + 6), exp);
        }

        /// <summary>
        /// Fills rows 0..len-1 with ranks delta+1 to delta+len. The parameter nowRank is the
        /// player's rank for this layout, not the field. Every row except the player's gets AI
        /// data.
        /// </summary>
        private void SetInit(int delta, int nowRank, int len = 6)
        {
            for (int i = 0; i < len; i++)
            {
                int rank = i + 1 + delta;
                if (rank == nowRank)
                {
                    playerIndex = i;
                    itemList[i].AddDepth();
                    int roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                    itemList[i].Set(rank, "玩家", 0, (roleId + 6), GameManager.Instance.leagueExp);
                }
                else
                {
                    // Converts a rank to an AI slot by skipping the player's rank. With the player
                    // at rank 3: rank 1 maps to slot 0, rank 2 to slot 1, and rank 4 to slot 2.
                    int index = rank;
                    if (rank > nowRank)
                    {
                        index--;
                    }

                    index--;
                    var name = GameManager.Instance.fakeRankManager.GetNameById(aiName[index]);
                    int score = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(index + 1);
                    itemList[i].Set(rank, name, flag[index], icon[index], score);
                }
            }
        }

        /// <summary>
        /// Starts the background scroll. If the new rank fits in the top window (nowRank below 6),
        /// rows spring into place and FinishUp relabels them after 1 s. Otherwise FinishDown
        /// rebuilds the window after 1 s.
        /// </summary>
        private void StartAnim()
        {
            StartCoroutine(anim());
            if (nowRank < 6)
            {
                animIndex = nowRank - 1;
                for (int i = 0; i < 6; i++)
                {
                    // Rows between the new slot and the player's old row each spring down one
                    // place, and the player's row springs up to the new slot. For example,
                    // playerIndex 5 and nowRank 2 give animIndex 1: rows 1..4 move to positions
                    // 2..5 and the player moves to position 1.
                    if (i >= animIndex && i < playerIndex)
                    {
                        SpringPosition.Begin(itemList[i].gameObject, pos[i + 1], 5f);
                    }
                    else if (i == playerIndex)
                    {
                        SpringPosition.Begin(itemList[i].gameObject, pos[animIndex], 5f);
                    }
                }

                Invoke("FinishUp", 1f);
            }
            else
            {
                Invoke("FinishDown", 1f);
            }
        }

        /// <summary>
        /// For one second, scrolls every background strip down at 3000 units per second, wrapping
        /// by +1000 once it falls below -500, then plays each strip's tween in reverse.
        /// </summary>
        private IEnumerator anim()
        {
            for (int i = 0; i < bg.Length; i++)
            {
                bg[i].SetActive(true);
            }

            float time = 0;
            float len = 1f;
            while (time < len)
            {
                time += Time.deltaTime;
                for (int i = 0; i < bg.Length; i++)
                {
                    bgPos = bg[i].transform.localPosition;
                    bgPos.y -= Time.deltaTime * 3000f;
                    if (bgPos.y < -500f)
                    {
                        bgPos.y += 1000f;
                    }

                    bg[i].transform.localPosition = bgPos;
                }

                yield return null;
            }

            for (int i = 0; i < bg.Length; i++)
            {
                bg[i].GetComponent<UITweener>().PlayReverse();
            }
        }

        /// <summary>
        /// Refills the top five rows with the five ranks above nowRank; none of them equals
        /// nowRank, so all get AI data. It then renumbers the sixth row, which SetInit gave the
        /// player when oldRank was 6 or more.
        /// </summary>
        private void FinishDown()
        {
            SetInit(nowRank - 6, nowRank, 5);
            itemList[5].UpdateRank(nowRank);
        }

        /// <summary>
        /// Rewrites the window as ranks 1..6 after the spring move. The player's row takes rank
        /// animIndex + 1. Each AI whose rank falls between nowRank and oldRank is shown one rank
        /// lower.
        /// </summary>
        private void FinishUp()
        {
            for (int i = 0; i < 6; i++)
            {
                int rank = i + 1;
                if (i == playerIndex)
                {
                    itemList[playerIndex].UpdateRank(animIndex + 1);
                }
                else
                {
                    int index = rank;
                    index--;
                    var name = GameManager.Instance.fakeRankManager.GetNameById(aiName[index]);
                    int score = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(index + 1);
                    itemList[i].Set(rank, name, flag[index], icon[index], score);

                    if (rank >= nowRank && rank <= oldRank)
                    {
                        itemList[i].UpdateRank(rank + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while the reveal is running or once closing has started. isStart true sends
        /// FinalBack to the start menu.
        /// </summary>
        public override void CloseAction()
        {
            if (!isStartShow && !isClose)
            {
                isStart = true;
                LeaveGame();
            }
        }

        /// <summary>
        /// First call plays the reward step and shows continue. Any call after UpdateInfo has run
        /// hides the buttons and starts the close transition.
        /// </summary>
        private void LeaveGame()
        {
            if (isUpdate)
            {
                SetContinue(false);

                isClose = true;
                DelayClose();
            }
            else
            {
                SetContinue(true);
                UpdateInfo();
            }
        }

        /// <summary>
        /// Hides the actors and stops the game music before the black transition, which calls
        /// FinalBack.
        /// </summary>
        private void DelayClose()
        {
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            ShellManager.Instance.PlayBlackDelayNew(FinalBack, 0);
        }

        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;

            if (isStart)
            {
                // Like isFirstResult, this key limits the tutorial step to the first time the
                // player leaves the result screen.
                if (PlayerPrefs.GetInt("isFirstBack", 1) == 1)
                {
                    PlayerPrefs.SetInt("isFirstBack", 0);
                    Dictionary<string, object> properties = new Dictionary<string, object>
                    {
                        { "tutorial_step", 13 }
                    };
                    ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                }
                ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            }
            else
            {
                ShellManager.Instance.SetActiveMenu(E_MenuType.ShopBallMenu);
            }
        }

        /// <summary>
        /// In the editor the reward is granted directly. On a device the ad is shown only when it
        /// is ready, with AdDone as its callback; if it is not ready, the press does nothing.
        /// </summary>
        public void AdAction()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                AdDone();
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "show");
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        /// <summary>
        /// Video reward: records four more league results with the unmultiplied star count, then
        /// multiplies stars and coins by 5 (for example, 10 stars become 50). It then reads the
        /// rank again, since the new results can change it, and runs UpdateInfo.
        /// </summary>
        public void AdDone()
        {
            // isOpenAd stops ShowContinue from bringing the no-thanks button back.
            isOpenAd = true;
            SetContinue(true);
            buttonAd.SetActive(false);
            buttonNo.SetActive(false);

            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            for (int i = 0; i < 4; i++)
            {
                GameManager.Instance.statusManager.ResultLeague(true, GameManager.Instance.leagueStarNum);
            }

            GameManager.Instance.leagueStarNum *= 5;
            GameManager.Instance.leagueRewardNum *= 5;

            labelReward0.text = GameManager.Instance.leagueStarNum.ToString();
            labelReward1.text = GameManager.Instance.leagueRewardNum.ToString();

            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            UpdateInfo();
        }

        /// <summary>
        /// Declining the ad goes straight to the reward step with the original amounts.
        /// </summary>
        public void NoAction()
        {
            SetContinue(true);
            buttonAd.SetActive(false);
            buttonNo.SetActive(false);
            UpdateInfo();
        }

        public void SharpAction()
        {
            AdManager.Instance.ShareVideoButton();
        }

        public void ShopAction()
        {
            if (!isStartShow && !isClose)
            {
                isStart = false;
                LeaveGame();
            }
        }
    }
}
