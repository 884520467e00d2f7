/*
 * Runs the in-match HUD. It shows one header panel per mode (Game, Time or League), fills in
 * player and opponent ranks, names, icons, flags and scores, and refreshes the clock label every
 * frame. It also drives the tutorial prompts. OnEnter pauses play through GameManager flags and
 * shows a prompt box, and StepStart or Update later clears those flags. ShowKey and KeyAnim
 * animate a collected key into one of three slots. The cached manager reference is assigned only
 * by UpdateItem, and the branches in the other methods read manager.type from that reference.
 */
using System.Collections;
using System.Collections.Generic;
using _Scripts;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class GameMenu : ShellMenu
    {
        /// <summary>
        /// UpdateItem turns on one of these three panels per entry, the one matching the mode type;
        /// HideAll turns all of them off.
        /// </summary>
        public GameObject fiveObj;
        public GameObject timeObj;
        public GameObject leagueObj;
        /// <summary>
        /// Hand hint. HideHand fades its UIWidget alpha, and OnEnter or StartShowHand set the alpha
        /// back to 1 when they show it again.
        /// </summary>
        public GameObject handObj;

        /// <summary>
        /// In every time and league array, index 0 holds the player's side and index 1 the
        /// opponent's, which is how UpdateUpItem and SetTimeScore fill them.
        /// </summary>
        public UILabel[] timeLabelScore;
        public UILabel[] timeLabelName;
        public UILabel timeLabelTime;
        public UISprite[] timeLogo;
        public UILabel[] timeLabelLevel;
        public UISprite[] timeBg;
        public UISprite[] timePlayerIcon;

        public UILabel fiveLabelName;
        public UISprite fiveSpriteIcon;
        /// <summary>
        /// Game mode shows two rank badges. Index 0 is for the player's rankData and index 1 for
        /// the rank id held by fakeRankManager.
        /// </summary>
        public UISprite[] fiveLogo;
        public UILabel[] fiveLabelLevel;

        public UILabel tutorLabel;
        public GameObject tutorObjNew;

        /// <summary>
        /// Tutorial prompt box. Pressing it calls StepStart, which hides the box and releases
        /// whichever pause OnEnter applied.
        /// </summary>
        public GameObject stepBox;
        public UILabel tutorStepLabel;
        public UISprite playerIcon;

        public UILabel[] leagueLabelScore;
        public UILabel[] leagueLabelName;
        public UILabel leagueLabelTime;
        public UISprite[] leagueBg;
        public UISprite[] leagueCountry;

        public GameObject keyRoot;
        /// <summary>
        /// keyArry and keyBg are parallel three-element arrays used by ShowKey: keyBg[i] supplies
        /// the slot position where keyArry[i] comes to rest.
        /// </summary>
        public GameObject[] keyArry;
        public GameObject[] keyBg;
        public ArrowItem arrowItem;

        /// <summary>
        /// Cached mode manager. It is assigned only in UpdateItem, from
        /// GameManager.Instance.modeManager.
        /// </summary>
        private ModeStateManager manager;
        /// <summary>
        /// Latch that makes the opponent-step release in Update happen once per entry; OnEnter
        /// clears it in Tutorial mode.
        /// </summary>
        private bool isEnemyCatchBall = false;

        private bool IsInit = false;
        /// <summary>
        /// True from UpdateItem until HideAll; it gates the per-frame clock label refresh in
        /// Update.
        /// </summary>
        private bool isShow;

        /// <summary>
        /// ShowKey computes these, and KeyAnim reads nowPos as the starting local position of the
        /// newest key.
        /// </summary>
        private Vector3 viewPos;
        private Vector3 nowPos;

        /// <summary>
        /// Collected keys are parented under this tweener, so its forward and reverse play moves
        /// them as one group.
        /// </summary>
        public UITweener keyTweener;

        /// <summary>
        /// The listener is added only on the first call, so the Init call that every OnEnter makes
        /// does not register StepStart more than once.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (IsInit == false)
            {
                IsInit = true;
                UIEventListener.Get(stepBox).onPress += StepStart;
            }
        }

        /// <summary>
        /// Fires on both press and release of stepBox, and only the press continues. It ends the
        /// current prompt, shows the hand and undoes the pause OnEnter applied: Time and League
        /// restart the clock, Game needs nothing, and the tutorial branch frees the player only on
        /// steps without an opponent.
        /// </summary>
        public void StepStart(GameObject obj, bool Press)
        {
            if(Press == false)
            {
                return;
            }
            GameManager.Instance.tutorStepStart = false;
            handObj.SetActive(true);
            stepBox.SetActive(false);
            if(manager.type == E_ModeStateType.Game)
            {
            }
            else if(manager.type == E_ModeStateType.Time)
            {
                GameManager.Instance.isTimeStop = false;
            }else if(manager.type == E_ModeStateType.League)
            {
                GameManager.Instance.isTimeStop = false;
            }
            else
            {
                // With version value 0 the tutorial has steps 0 and 1, and the opponent appears at
                // step 1. Otherwise there are steps 0 to 2 and the opponent appears at step 2. On
                // the opponent step the player stays stopped here, and Update releases them once
                // the ball has a catcher.
                if(Platform.GetVersion32() == 0)
                {
                    if(GameManager.Instance.modeManager.tutorNum == 0)
                    {
                        GameManager.Instance.isPlayerTutorStop = false;
                    }
                }
                else
                {
                    if (GameManager.Instance.modeManager.tutorNum == 0 || GameManager.Instance.modeManager.tutorNum == 1)
                    {
                        GameManager.Instance.isPlayerTutorStop = false;
                    }
                }
            }
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        /// <summary>
        /// Clears the global stop flag so gameplay runs.
        /// </summary>
        private void GameStart()
        {
            GameManager.Instance.isStop = false;
        }

        /// <summary>
        /// Fills the mode's header with both sides' data. A rank id maps to a badge tier and a
        /// level within it: tier = (id-1)/3 and level = (id-1)%3. So id 7 gives tier 2, level 0,
        /// and id 1 gives tier 0, level 0. MakePixelPerfect resets the sprite to its native size
        /// before the tier scale is applied on top.
        /// </summary>
        public void UpdateUpItem()
        {
            if (manager.type == E_ModeStateType.Game)
            {
                float scale = 0.25f;
                int stepIconValue = (GameManager.Instance.rankData.id - 1) / 3;
                int levelValue = (GameManager.Instance.rankData.id - 1) % 3;
                fiveLabelLevel[0].text = HelpUtil.GetLevel(levelValue, GameManager.Instance.rankData.stepName);
                HelpUtil.GetRankLogoName(fiveLogo[0], stepIconValue);
                fiveLogo[0].MakePixelPerfect();
                scale = HelpUtil.GetRankLogoScale(stepIconValue);
                fiveLogo[0].transform.localScale = new Vector3(scale, scale, scale);

                // In Game mode the opponent's rank id comes from fakeRankManager; its step name is
                // looked up from the CSV rank table by that id.
                int id = GameManager.Instance.fakeRankManager.rankId;
                int stepIconValue1 = (id - 1) / 3;
                int levelValue1 = (id - 1) % 3;
                fiveLabelLevel[1].text = HelpUtil.GetLevel(levelValue1, CsvUtils.GetRank(id).stepName);
                HelpUtil.GetRankLogoName(fiveLogo[1], stepIconValue1);
                fiveLogo[1].MakePixelPerfect();
                scale = HelpUtil.GetRankLogoScale(stepIconValue1);
                fiveLogo[1].transform.localScale = new Vector3(scale, scale, scale);
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                timePlayerIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
                timePlayerIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdEnemy);

                timeLabelName[0].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
                timeLabelName[1].text = GameManager.Instance.modeManager.GetTimeModeName();
                float scale = 0.25f;
                int stepIconValue = (GameManager.Instance.rankData.id - 1) / 3;
                int levelValue = (GameManager.Instance.rankData.id - 1) % 3;
                timeLabelLevel[0].text = HelpUtil.GetLevel(levelValue, GameManager.Instance.rankData.stepName);
                HelpUtil.GetRankLogoName(timeLogo[0], stepIconValue);
                timeLogo[0].MakePixelPerfect();
                scale = HelpUtil.GetRankLogoScale(stepIconValue);
                timeLogo[0].transform.localScale = new Vector3(scale, scale, scale);

                // In Time mode the opponent's rank id comes from modeManager.GetTimeModeRank
                // instead.
                int id = GameManager.Instance.modeManager.GetTimeModeRank();
                int stepIconValue1 = (id - 1) / 3;
                int levelValue1 = (id - 1) % 3;
                timeLabelLevel[1].text = HelpUtil.GetLevel(levelValue1, CsvUtils.GetRank(id).stepName);
                HelpUtil.GetRankLogoName(timeLogo[1], stepIconValue1);
                timeLogo[1].MakePixelPerfect();
                scale = HelpUtil.GetRankLogoScale(stepIconValue1);
                timeLogo[1].transform.localScale = new Vector3(scale, scale, scale);

                // The score background sprite is named after the role's resource with every "BM_"
                // removed. For example, a resource of BM_Red yields UI_zhanDou_deFen_di_Red.
                string resource1 = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
                string resource2 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
                timeBg[0].spriteName = "UI_zhanDou_deFen_di_" + resource1.Replace("BM_", string.Empty);
                timeBg[1].spriteName = "UI_zhanDou_deFen_di_" + resource2.Replace("BM_", string.Empty);
            }
            else if(manager.type == E_ModeStateType.League)
            {
                // The flag sprite name appends a number to UI_flag_: the stored player flag (0
                // when never saved) for the player, or modeManager.enemyflagNum for the opponent.
                // League mode shows no rank badges.
                leagueCountry[0].spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
                leagueLabelName[0].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
                leagueCountry[1].spriteName = "UI_flag_" + GameManager.Instance.modeManager.enemyflagNum;
                leagueLabelName[1].text = GameManager.Instance.modeManager.GetTimeModeName();
                string resource1 = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
                string resource2 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
                leagueBg[0].spriteName = "UI_zhanDou_deFen_di_" + resource1.Replace("BM_", string.Empty);
                leagueBg[1].spriteName = "UI_zhanDou_deFen_di_" + resource2.Replace("BM_", string.Empty);
            }
        }

        /// <summary>
        /// Sets up a match. Init runs first so the stepBox listener exists, then come global state,
        /// ball, teams, keys, camera and background colours. HideAll clears every panel before the
        /// mode branch decides on tutorial prompts, and UpdateItem at the end shows the mode's
        /// panel and starts the clock refresh.
        /// </summary>
        public override void OnEnter()
        {
            Init();
            base.OnEnter();
            Platform.HideAdsBanner();
            GameManager.Instance.isShowTaskLevel = false;
            GameManager.Instance.modeManager.isInit = false;
            GameManager.Instance.State = GameManager.E_State.GAME;
            GameManager.Instance.GenBall();
            GameManager.Instance.GenTeams();
            GameManager.Instance.GenKey();
            GameManager.Instance.shadow.Show();
            GameCamera.Instance.CameraBehaviour.Switch3RD();
            BgManager.Instance.ChangeColor(LocalDataManager.GetInventoryId(E_InventoryType.Scene)
                , GameManager.Instance.skinIdPlayer, GameManager.Instance.skinIdEnemy);
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), true);

            // The hand is made fully opaque here, but HideAll below turns it off again. Branches
            // that show no prompt leave it hidden until StepStart or StartShowHand.
            this.handObj.SetActive(true);
            this.handObj.GetComponent<UIWidget>().alpha = 1f;
            // Records that a game has been entered; this runs on every entry.
            LocalDataManager.SetLocalData(LocalDataType.FirstGame, true);
            HideAll();
            tutorObjNew.SetActive(false);
            if (manager.type == E_ModeStateType.Game)
            {
                fiveLabelName.text = GameManager.Instance.fakeRankManager.GetRandomName();
                playerIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
                fiveSpriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdEnemy);
                UpdateUpItem();
                GameManager.Instance.isStop = false;
                // While the stored Tutor flag is false (also the default when never saved), the
                // match opens with the prompt box and the hand hidden.
                if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false) == false)
                {
                    this.handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "好的！" +
                                " 现在让我们来试试你的第一场比赛吧！";
                    Dictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("tutorial_step", 11);
                    // Reports tutorial step 11; the Time and League branches send the same event.
                    ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                }
            }
            else if(manager.type == E_ModeStateType.Time)
            {
                GameManager.Instance.isStop = false;
                // Both scores start at 0 on each entry.
                SetTimeScore(0, 0);
                UpdateUpItem();
                if(LocalDataManager.GetLocalData(LocalDataType.Tutor, false) == false)
                {
                    // The clock stays paused until StepStart clears isTimeStop.
                    GameManager.Instance.isTimeStop = true;
                    this.handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "好的！" +
                                " 现在让我们来试试你的第一场比赛吧！";
                    Dictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("tutorial_step", 11);
                    ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                }
            }
            else if(manager.type == E_ModeStateType.Tutorial)
            {
                // Every tutorial step opens with the prompt shown and the player held by
                // isPlayerTutorStop.
                GameManager.Instance.tutorStepStart = true;
                GameManager.Instance.isPlayerTutorStop = true;
                isEnemyCatchBall = false;
                stepBox.SetActive(true);
                this.handObj.SetActive(false);
                if(Platform.GetVersion32() == 0)
                {
                    if(GameManager.Instance.modeManager.tutorNum == 0)
                    {
                        tutorStepLabel.text = "欢迎来到操场！\n" +
                                        "拿起球扣篮得分。";
                        Dictionary<string, object> properties = new Dictionary<string, object>();
                        properties.Add("tutorial_step", 3);
                        ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                    }
                    else if(GameManager.Instance.modeManager.tutorNum == 1)
                    {
                        Dictionary<string, object> properties = new Dictionary<string, object>();
                        properties.Add("tutorial_step", 9);
                        ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                        tutorStepLabel.text = "对手出现了！\n" +
                                                "从对手手中抢球并扣篮得分。";
                        // Moves the second actor to (0, 0, 30) for the opponent step.
                        GameManager.Instance.actorList[1].transform.position = new Vector3(0, 0, 30);
                    }
                }
                else
                {
                    // In this version step 0 sends no analytics event; steps 1 and 2 report 6 and
                    // 9.
                    if (GameManager.Instance.modeManager.tutorNum == 0)
                    {
                        tutorStepLabel.text = "欢迎来到操场！\n" +
                                         "拿起球扣篮得分。";
                    }
                    else if (GameManager.Instance.modeManager.tutorNum == 1)
                    {
                        Dictionary<string, object> properties = new Dictionary<string, object>();
                        properties.Add("tutorial_step", 6);
                        ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                        tutorStepLabel.text = "拿起球并投篮得分。";
                    }
                    else if(GameManager.Instance.modeManager.tutorNum == 2)
                    {
                        Dictionary<string, object> properties = new Dictionary<string, object>();
                        properties.Add("tutorial_step", 9);
                        ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                        tutorStepLabel.text = "对手出现了！\n" +
                                                "从对手手中抢球并扣篮得分。";
                        GameManager.Instance.actorList[1].transform.position = new Vector3(0, 0, 30);
                    }
                }
            }
            else if(manager.type == E_ModeStateType.League)
            {
                GameManager.Instance.isStop = false;
                SetTimeScore(0, 0);
                UpdateUpItem();
                if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false) == false)
                {
                    GameManager.Instance.isTimeStop = true;
                    this.handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "好的！" +
                                " 现在让我们来试试你的第一场比赛吧！";
                    Dictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("tutorial_step", 11);
                    ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial", properties, "");
                }
            }
            // Must come after HideAll so the mode panel stays visible. In Tutorial mode it shows
            // no panel but still refreshes the cached manager.
            UpdateItem();
        }

        /// <summary>
        /// Fades the hand out over about one second. time drops from 1 by each frame's deltaTime
        /// and is used directly as the alpha, so after 0.5 s the alpha is near 0.5. Once time
        /// reaches zero or below, the object is turned off.
        /// </summary>
        IEnumerator HideHand()
        {
            float time = 1f;
            while (time > 0)
            {
                time -= Time.deltaTime;
                if(time < 1)
                {
                    this.handObj.GetComponent<UIWidget>().alpha = time;
                }
                yield return null;
            }
            this.handObj.SetActive(false);
        }

        /// <summary>
        /// The coroutine runs on this component, so deactivating the menu's GameObject stops the
        /// fade partway.
        /// </summary>
        public void StartHideHand()
        {
            StartCoroutine(HideHand());
        }

        public void HideHandNow()
        {
            this.handObj.SetActive(false);
        }

        /// <summary>
        /// Only acts when the hand is inactive. A hand that is still active, including one
        /// mid-fade, is left unchanged.
        /// </summary>
        public void StartShowHand()
        {
            if(this.handObj.activeSelf == false)
            {
                this.handObj.SetActive(true);
                this.handObj.GetComponent<UIWidget>().alpha = 1f;
            }
        }

        /// <summary>
        /// Only activates a panel and never hides the others, so callers run HideAll first;
        /// Tutorial and other modes activate nothing.
        /// </summary>
        public void UpdateItem()
        {
            manager = GameManager.Instance.modeManager;
            isShow = true;
            if (manager.type == E_ModeStateType.Game)
            {
                fiveObj.SetActive(true);
            }
            else if(manager.type == E_ModeStateType.Time)
            {
                timeObj.SetActive(true);
            }
            else if(manager.type == E_ModeStateType.League)
            {
                leagueObj.SetActive(true);
            }
        }

        /// <summary>
        /// Also clears isShow, which stops Update from writing the clock labels.
        /// </summary>
        public void HideAll()
        {
            isShow = false;
            this.fiveObj.SetActive(false);
            this.timeObj.SetActive(false);
            this.leagueObj.SetActive(false);
            this.tutorObjNew.SetActive(false);
            this.handObj.SetActive(false);
        }

        private void Update()
        {
            if(isShow == true)
            {
                // The Time clock label is rewritten from manager.GetTime every frame while shown.
                if (manager.type == E_ModeStateType.Time)
                {
                    timeLabelTime.text = manager.GetTime();
                }
                else if(manager.type == E_ModeStateType.League)
                {
                    // While GameManager's isStopUpdateTime is set, the league clock label keeps
                    // its last text.
                    if(GameManager.Instance.isStopUpdateTime == true)
                    {

                    }
                    else
                    {
                        leagueLabelTime.text = manager.GetTime();
                    }
                }
            }
            // On the opponent tutorial step, the first frame in which the ball has a catcher
            // releases the player and shows the hand. The latch then blocks repeats until the next
            // OnEnter.
            if(manager != null && manager.type == E_ModeStateType.Tutorial)
            {
                int enemyTutorNum = 0;
                if(Platform.GetVersion32() == 0)
                {
                    enemyTutorNum = 1;
                }
                else
                {
                    enemyTutorNum = 2;
                }
                if (GameManager.Instance.modeManager.tutorNum == enemyTutorNum && isEnemyCatchBall == false)
                {
                    if (Ball.Instance != null && Ball.Instance.Catcher != null)
                    {
                        GameManager.Instance.isPlayerTutorStop = false;
                        isEnemyCatchBall = true;
                        handObj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// a is the player's score and b the opponent's. Game and Tutorial modes have no score
        /// labels here, so the call changes nothing for them.
        /// </summary>
        public void SetTimeScore(int a, int b)
        {
            if (manager.type == E_ModeStateType.Time)
            {
                timeLabelScore[0].text = "" + a;
                timeLabelScore[1].text = "" + b;
            }
            else if(manager.type == E_ModeStateType.League)
            {
                leagueLabelScore[0].text = "" + a;
                leagueLabelScore[1].text = "" + b;
            }
        }

        /// <summary>
        /// Turns off the in-game ball shadow and the ball light scene when the match menu closes.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            GameManager.Instance.ballShadow.SetActive(false);
            ShellManager.Instance.ballLightScene.SetActive(false);
        }

        /// <summary>
        /// num is the number of keys now held, from 1 to 3; index num-1 must stay inside the
        /// three-element arrays. Keys below num-1 snap to their slots under keyTweener, the key at
        /// num-1 flies in through KeyAnim, and later keys are hidden. With num 2, key 0 sits in its
        /// slot, key 1 animates and key 2 is hidden.
        /// </summary>
        public void ShowKey(Vector3 pos, int num)
        {
            keyRoot.SetActive(true);
            // arrowItem converts pos to a view position, and keyRoot's TransformPoint turns that
            // into the new key's start point.
            viewPos = arrowItem.ConvertObjToViewPos(pos);
            nowPos = keyRoot.transform.TransformPoint(viewPos);
            for (int i = 0; i < 3; i++)
            {
                if (i < num - 1)
                {
                    keyArry[i].transform.parent = keyTweener.transform;
                    keyArry[i].transform.localPosition = keyBg[i].transform.localPosition;
                    keyArry[i].transform.localScale = Vector3.one;
                    keyArry[i].SetActive(true);
                }
                else
                {
                    keyArry[i].SetActive(false);
                }
            }
            // The loop turned off the key at num-1; KeyAnim turns it back on at its start point.
            StartCoroutine(KeyAnim(num - 1));
        }

        IEnumerator KeyAnim(int index)
        {
            // The key is parented under keyRoot while it springs, so it does not follow the
            // tweener until it lands.
            keyArry[index].transform.parent = keyRoot.transform;
            keyArry[index].SetActive(true);
            keyArry[index].transform.localPosition = nowPos;
            keyArry[index].transform.localScale = Vector3.one;
            // SpringPosition pulls the key from nowPos toward its slot's local position with
            // strength 5.
            SpringPosition.BeginLocalPosition(keyArry[index], keyBg[index].transform.localPosition, 5f);
            keyTweener.PlayForward();
            // After three seconds the key joins the tweener group, so PlayReverse carries it back
            // along with the keys already there.
            yield return new WaitForSeconds(3f);
            keyArry[index].transform.parent = keyTweener.transform;
            keyTweener.PlayReverse();
        }
    }
}
