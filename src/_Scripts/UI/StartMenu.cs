/*
 * Builds the main start screen. Each entry loads the equipped role model under the shop root and
 * fills in the name, flag, league badge and rank progress; it also sets the camera, background and
 * banner. Each exit destroys that model. OnEnter and OnExit must alternate: every entry creates a
 * new model, and only exit removes it. isShow gates Update, so the idle clip is played only while
 * the model exists. Rank data comes from CsvUtils and saved experience, grouped three steps to a
 * tier. StartAction prepares a timed match and switches to the game menu.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class StartMenu : ShellMenu
    {
        /// <summary>
        /// Star icons for the steps within the current tier; UpdateInfo indexes 0 to 2, so three
        /// entries are needed.
        /// </summary>
        public UISprite[] star;
        public UILabel labelInfo;
        public UILabel labelName;
        /// <summary>
        /// One marker per step within a tier; UpdateInfo activates only the entry at the current
        /// step index.
        /// </summary>
        public GameObject[] levelObj;
        public GameObject redPoint;
        public UISprite rankLogo;
        public GameObject adWhite;
        public GameObject fxObj;
        public GameObject adGray;
        public UILabel labelAdTime;
        public GameObject handObj;
        /// <summary>
        /// Experience bar textures, one per tier, indexed by (rank id - 1) / 3.
        /// </summary>
        public Texture[] textureArry;
        public UILabel labelExp;
        public UITexture texExp;

        public GameObject rankObj;
        public Transform newPos;
        public UITexture rankTex;
        /// <summary>
        /// League badge textures, indexed by saved league level minus one.
        /// </summary>
        public Texture2D[] texArry;

        public UILabel labelPlayerName;
        public UISprite spriteFlag;
        public GameObject root0;
        public GameObject root1;
        public RoadBgItem roadBgItem;
        public GameObject newShopRedPoint;

        private bool isInit;

        private GameObject roleObj;
        private int roleNum = -1;
        private int ballNum = -1;
        /// <summary>
        /// Local position given to the role model under shopRoot on every entry.
        /// </summary>
        private Vector3 defPos = new Vector3(5f, 0.5f, -360f);
        private Animator animator;
        private int standNum;
        private CharacterShadowTest shadow;
        private bool isShow;

        /// <summary>
        /// Saved video time minus the current time, both counted in DateTime ticks divided by
        /// HelpUtil.secTime; -1 when nothing was saved.
        /// </summary>
        private float adTime;

        public override void Refresh()
        {
            base.Refresh();

            // The flag sprite name is the prefix followed by the saved flag number, so flag 0
            // selects "UI_main_country_0".
            spriteFlag.spriteName = "UI_main_country_" +
                                    LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
        }

        private void GetAdTime()
        {
            // The saved value defaults to "0"; a stored string that is not a whole number makes
            // long.Parse throw here.
            var time = long.Parse(LocalDataManager.GetLocalData(LocalDataType.VideoTime, "0"));
            var curTime = DateTime.Now.Ticks / HelpUtil.secTime;
            if (time == 0)
            {
                adTime = -1;
                return;
            }

            adTime = time - curTime;
        }

        /// <summary>
        /// Runs 0.1 seconds after OnEnter, through Invoke by name, so renaming it silently stops
        /// the call. League level 1 selects texArry[0], so saved levels must lie between 1 and
        /// texArry.Length.
        /// </summary>
        public void InitLeague()
        {
            GameManager.Instance.fakeRankManager.InitLeague();
            int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            rankTex.mainTexture = texArry[leagueLevel - 1];
            rankTex.MakePixelPerfect();
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // The view always opens on root1 with root0 hidden.
            root0.SetActive(false);
            root1.SetActive(true);

            if (HaveNewInventory())
            {
                newShopRedPoint.SetActive(true);
            }
            else
            {
                newShopRedPoint.SetActive(false);
            }

            roadBgItem.Init();

            // Resets the badge anchor and hides rankObj each time the screen is entered.
            newPos.localPosition = new Vector3(0, 70, 0);
            rankObj.SetActive(false);
            // Invoke looks the method up by its string name; the delay lets the league be set up
            // after this frame's entry work.
            Invoke("InitLeague", 0.1f);

            // The literal is the fallback name when no name has been saved yet.
            labelPlayerName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
            spriteFlag.spriteName = "UI_main_country_" +
                                    LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            isShow = true;
            GetAdTime();
            shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();
            GameManager.Instance.State = GameManager.E_State.UI;
            var roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);

            // Loads the prefab at "Actor/" plus the role's resource name, then parents it under
            // shopRoot so the local position, rotation and scale below are relative to that root.
            roleObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(roleId).resource)) as GameObject;
            roleObj.transform.parent = GameManager.Instance.shopRoot;
            roleObj.transform.localPosition = defPos;
            roleObj.transform.localRotation = Quaternion.Euler(0, -10, 0);
            // Scale comes from the role's model type, so different model types can be sized
            // differently.
            roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(roleId).modelType);

            animator = roleObj.GetComponentInChildren<Animator>();
            standNum = CsvUtils.GetRole(roleId).standAct;
            // Starting at 100 rather than 0 lets the first idle clip play on the first Update
            // whenever the drawn interval is below 100.
            standTime = 100;
            standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);

            // The extra RoleShadow prefab is attached only when QualityManager reports that
            // shadows and outlines are not shown.
            if (!QualityManager.isShowShadowAndOutline())
            {
                var effect = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                effect.transform.parent = roleObj.transform;
                effect.transform.localPosition = Vector3.zero;
            }

            GameManager.Instance.SetActorSkin(roleObj, false);
            shadow.Show();

            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            // The first entry leaves the camera as it is. Later entries switch it to the ready
            // view: instantly, and clearing the flag, when ShellManager reports a game just ended;
            // otherwise through SwitchReady.
            if (!isInit)
            {
                isInit = true;
            }
            else
            {
                if (ShellManager.Instance.isEndGame)
                {
                    ShellManager.Instance.isEndGame = false;
                    GameCamera.Instance.CameraBehaviour.SwitchReadyNow();
                }
                else
                {
                    GameCamera.Instance.CameraBehaviour.SwitchReady();
                }
            }

            UpdateInfo();

            // The banner is not requested while GameManager.isFirst is set.
            if (!GameManager.isFirst)
            {
                Platform.ShowAdsBanner();
            }

            if (HaveNewInventory())
            {
                redPoint.SetActive(true);
            }
            else
            {
                redPoint.SetActive(false);
            }

            // The hand hint is hidden once the FirstGame flag has been saved as true; otherwise
            // its state is left unchanged.
            if (LocalDataManager.GetLocalData(LocalDataType.FirstGame, false))
            {
                handObj.SetActive(false);
            }

            // Fills the experience bar for the rank reached by the saved experience. At the
            // highest rank, where no next rank exists, the bar is full and shows the total.
            // Otherwise it shows progress within the current rank.
            var _curExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            Rank cur = CsvUtils.GetRankByScore(_curExp);
            if (CsvUtils.GetRank(cur.id + 1) == null)
            {
                texExp.mainTexture = textureArry[(cur.id - 1) / 3];
                texExp.fillAmount = 1f;
                labelExp.text = _curExp.ToString();
            }
            else
            {
                // Example: the current rank starts at 100, the next at 250, and experience is 160.
                // _delta is 150, fill is 60/150 = 0.4, and the label reads "60/150".
                var _delta =
                    CsvUtils.GetRank(cur.id + 1).rankExp -
                    cur.rankExp;
                texExp.mainTexture = textureArry[(cur.id - 1) / 3];
                texExp.fillAmount = (_curExp - cur.rankExp) * 1f / _delta;
                labelExp.text = (_curExp - cur.rankExp) + "/" + _delta;
            }
        }

        /// <summary>
        /// Refreshes the rank name, logo, step markers and progress text from saved experience.
        /// Example: rank id 5 gives step index 1 and tier index 1. Stars 0 and 1 get the bright
        /// sprite, star 2 the dark one, and only levelObj[1] is active.
        /// </summary>
        private void UpdateInfo()
        {
            var exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            var rank = CsvUtils.GetRankByScore(exp);

            var rankStepIndex = (rank.id - 1) % 3;
            var rankIndex = (rank.id - 1) / 3;

            for (int i = 0; i < 3; i++)
            {
                if (i <= rankStepIndex)
                {
                    star[i].spriteName = "xingxing";
                }
                else
                {
                    star[i].spriteName = "xingxingan";
                }

                // Each star receives its sprite but is then deactivated, so none shows after this
                // loop.
                star[i].gameObject.SetActive(false);
            }

            // At the highest rank the total experience is shown instead of a progress fraction.
            if (CsvUtils.GetRank(rank.id + 1) == null)
            {
                labelInfo.text = exp.ToString();
            }
            else
            {
                labelInfo.text = (exp - rank.rankExp) + "/" +
                                 (CsvUtils.GetRank(rank.id + 1).rankExp - rank.rankExp);
            }

            labelName.text = rank.stepName;

            // Logo sprite and height both depend on the tier index; MakePixelPerfect sizes the
            // widget to the chosen sprite before it is positioned.
            HelpUtil.GetRankLogoName(rankLogo, rankIndex);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHeight(rankIndex), 0);


            for (int i = 0; i < 3; i++)
            {
                if (i == rankStepIndex)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }
        }


        /// <summary>
        /// Clearing isShow first keeps Update from using the animator of the model destroyed below.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            isShow = false;
            shadow.enabled = false;
            Destroy(roleObj);
        }

        /// <summary>
        /// Prepares a time-mode match with the saved role for the player and the mode's first role
        /// for the enemy. When the Tutor flag is set, it also sets isStop and switches through a
        /// black transition that calls ShowGame afterwards; otherwise it switches at once.
        /// </summary>
        public void StartAction()
        {
            GameManager.Instance.modeManager.InitTimeMode(-1);
            if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {
                GameManager.Instance.isStop = true;
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();

                ShellManager.Instance.PlayBlack(ShowGame, 1);
                return;
            }

            GameManager.Instance.fakeRankManager.isInitName = false;
            GameManager.Instance.skinIdPlayer = LocalDataManager.GetInventoryId(E_InventoryType.Role);
            GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();

            ShowGame();
        }

        private void ShowGame()
        {
            ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
        }

        public void InfoAction()
        {
            ShellManager.Instance.ShowDialogInfo();
        }

        public void ShopAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "shop");
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.SetActiveMenu(E_MenuType.ShopRoleMenu);
        }

        public void RankAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "rank");
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);

            ShellManager.Instance.ShowDialogRankLeague();
        }

        /// <summary>
        /// True exactly when CsvUtils.CanBuyInShop reports something buyable; OnEnter uses it for
        /// both red points.
        /// </summary>
        public bool HaveNewInventory()
        {
            if (CsvUtils.CanBuyInShop())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Seconds since the last idle clip, and the randomly drawn wait before the next one.
        /// </summary>
        private float standTime;
        private float standTimeDis;

        /// <summary>
        /// While the screen is shown, plays an idle clip each time the accumulated time passes the
        /// drawn interval, then draws a new interval between HelpUtil.standRdTime0 and
        /// standRdTime1.
        /// </summary>
        private void Update()
        {
            if (isShow)
            {
                standTime += Time.deltaTime;
                if (standTime > standTimeDis)
                {
                    standTime = 0;
                    standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);
                    // The clip name is the Free prefix plus the role's stand number in two digits,
                    // so 3 gives the suffix "03".
                    animator.Play(MyAnimationName.Free + standNum.ToString("00"));
                }
            }
        }

        /// <summary>
        /// Saves whatever text the name label currently holds as the player name.
        /// </summary>
        public void OnChangeName()
        {
            LocalDataManager.SetLocalData(LocalDataType.PlayerName, labelPlayerName.text);
        }

        public void CountryAction()
        {
            ShellManager.Instance.ShowDialogCountry();
        }
    }
}
