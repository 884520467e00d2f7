/*
 * Runs one match scene as a singleton: it builds the player and enemy actors and the ball from CSV
 * data and saved settings, switches audio and managers when the global state changes, and reacts
 * to dunk events. Awake caches sibling managers and shader IDs. Start then calls Init, which loads
 * CSV tables, adds animation events to role prefabs, migrates saved experience into a league level
 * and rebuilds the scene reward table. GenTeams, GenBall and ResetGame are called from outside to
 * start a round. The actor list, ordered players first and then enemies, is shared by every lookup
 * and reset method.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using ThinkingAnalytics;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts reading it from their own Awake may see null depending
    /// on execution order.
    /// </summary>
    public static GameManager Instance;
    public CharacterShadowTest shadow;
    public Transform actorRoot;
    public Transform shopRoot;

    [System.NonSerialized]
    public List<Actor> actorList = new List<Actor>();
    /// <summary>
    /// Defaults only; InitTeam replaces both with the mode manager's counts, and ResetGame uses
    /// them to find the enemy slice of actorList.
    /// </summary>
    int actorNum = 5;
    int enemyNum = 5;
    [System.NonSerialized]
    public int loseGameAddExp = 2;//败北获得分数
    [System.NonSerialized]
    public int adTime = 10;//观看广告获得的时间
    /// <summary>
    /// Maps a task level to the scene id awarded at that level; rebuilt from scratch by UpdateScene
    /// and read by the GetScene* lookups.
    /// </summary>
    public Dictionary<int, int> sceneRewardMap = new Dictionary<int, int>();

    /// <summary>
    /// 游戏全局状态
    /// </summary>
    public enum E_State
    {
        UI = 0,
        GAME = 1,
        Half = 2
    }
    E_State state;

    /// <summary>
    /// The setter runs its side effects on every assignment, even when the value does not change,
    /// so assigning GAME again re-initialises experience, mode and status. Assigning Half only
    /// stores the value and touches no audio.
    /// </summary>
    public E_State State
    {
        get
        {


            return state;
        }
        set
        {
            state = value;
            if (state == E_State.GAME)
            {
                AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
                AudioManager.Instance.PlaySound(SoundIds.Game_strat);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_game);

                // Experience and rank are read before modeManager.Init, so the mode manager sees
                // the current rankData.
                InitExp();
                modeManager.Init();
                statusManager.StatusGame();
                _Scripts.UI._UIBase.ShellManager.Instance.UpdateGameMenu();
            }
            else if (state == E_State.UI)
            {
                AudioManager.Instance.StopSound(SoundIds.Bgm_game);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
            }

        }
    }

    [System.NonSerialized]
    public E_TeamType lastWinTeamType;
    [System.NonSerialized]
    public Rank rankData;
    [System.NonSerialized]
    public int exp;
    [System.NonSerialized]
    public int skinIdPlayer;
    [System.NonSerialized]
    public int skinIdEnemy;
    [System.NonSerialized]
    public int currentRank;
    
    void Awake()
    {
        // Last instance to wake wins; nothing prevents a second GameManager from replacing the
        // reference.
        Instance = this; 

        fxManager = GetComponent<FxManager>();
        modeManager = GetComponent<ModeStateManager>();
        statusManager = GetComponent<StatusManager>();
        fakeRankManager = GetComponent<FakeRankManager>();
        ragdollManager = GetComponent<RagdollManager>();
        // Property IDs are cached once so SetActorSkin can set the outline width without a string
        // lookup each call.
        rangeShaderNum = Shader.PropertyToID("_OutLineRange");
        mainTexShaderNum = Shader.PropertyToID("_MainTex");
        // OnHighest is added here and EndDunk in Start, so both handlers are attached before any
        // round begins.
        OnHighestAction += OnHighest;
    }
    [System.NonSerialized]
    public FxManager fxManager;

    [System.NonSerialized]
    public ModeStateManager modeManager;
    [System.NonSerialized]
    public StatusManager statusManager;
    [System.NonSerialized]
    public RagdollManager ragdollManager;
    [System.NonSerialized]
    public FakeRankManager fakeRankManager;
    public System.Action<Actor> OnExitDunkAction;
    public System.Action<Actor> OnEnterDunkAction;
    public System.Action<Actor> OnHighestAction;
    /// <summary>
    /// Stores which dunk style applies, using the codes listed at the end of this line.
    /// </summary>
    public int dunkId;  //0-普通扣篮  1-华丽扣篮  2-惊艳扣篮
    [System.NonSerialized]
    public bool isStop = false;
    [System.NonSerialized]
    public bool isTimeStop = false;
    [System.NonSerialized]
    public bool isFive = false;
    [System.NonSerialized]
    public bool isPlayerTutorStop = false;
    [System.NonSerialized]
    public bool tutorStepStart = false;
    [System.NonSerialized]
    public bool isStopUpdateTime = false;
    [System.NonSerialized]
    public int leagueExp;
    [System.NonSerialized]
    public int leagueMoney;
    [System.NonSerialized]
    public bool isShowRate;
    [System.NonSerialized]
    public bool isShowTaskLevel;
    void Start()
    {
        Init();
        OnExitDunkAction += EndDunk;
        // The fake loading screen is hidden after one second here and again from Update once the
        // platform timer runs out, whichever comes first.
        Invoke(nameof(HideFake), 1);
        //生成方向箭头
        dirObj0 = Instantiate(Resources.Load("Misc/playerDir")) as GameObject;
        dirObj0.SetActive(false);
        dirObj1 = Instantiate(Resources.Load("Misc/playerDir1")) as GameObject;
        dirObj1.SetActive(false);
        //生成脚印
        footObj0 = Instantiate(Resources.Load("Misc/ballShape0")) as GameObject;
        footObj0.SetActive(false);
        footObj1 = Instantiate(Resources.Load("Misc/ballShape1")) as GameObject;
        footObj1.SetActive(false);
        //生成球的阴影
        ballShadow = Instantiate(Resources.Load("Misc/BallShadow")) as GameObject;
        ballShadow.SetActive(false);
        //生成钥匙
        keyObj = Instantiate(Resources.Load("Misc/keyObj")) as GameObject;
        keyObj.SetActive(false);
    }
    [System.NonSerialized]
    public GameObject dirObj0;
    [System.NonSerialized]
    public GameObject dirObj1;
    [System.NonSerialized]
    public GameObject dirObj;
    [System.NonSerialized]
    public GameObject footObj0;
    [System.NonSerialized]
    public GameObject footObj1;
    [System.NonSerialized]
    public GameObject ballShadow;
    [System.NonSerialized]
    public GameObject keyObj;
    [System.NonSerialized]
    public bool watchAdInTimeMode;
    void HideFake()
    {
        Platform.HideFakeLoading();
    }
    /// <summary>
    /// Static, so it survives scene reloads: the loading wait in Update and the animation event
    /// setup in FirstInit run only during the first load of the app session.
    /// </summary>
    public static bool isFirst = true;
    [System.NonSerialized]
    public bool isTop;
    [System.NonSerialized]
    public int leagueRewardNum;
    [System.NonSerialized]
    public int leagueStarNum;
    [System.NonSerialized]
    public int leagueSceneNum;
    [System.NonSerialized]
    public int leagueScore0;
    [System.NonSerialized]
    public int leagueScore1;
    void Update()
    {
        // While isFirst holds, Update only counts frames; at least 30 frames must pass and the
        // platform timer must reach zero before the loading screen is hidden and the banner shown.
        if (isFirst)
        {
            hideFakeNum++;
            if (Platform.GetTimeLeft() <= 0 && hideFakeNum >= 30)
            {
                isFirst = false;
                Platform.HideFakeLoading();
                Platform.ShowAdsBanner();
            }
        }
        else
        {
            // Match time runs only in GAME state while a ball exists, no dunk is playing and the
            // clock is not paused.
            if (State == E_State.GAME && Ball.Instance != null && !Ball.Instance.isDunk && !isTimeStop)
            {
                gameTime += Time.deltaTime;
            }
        }
    }
    void DestroyBall()
    {
        if (Ball.Instance != null)
        {
            Destroy(Ball.Instance.gameObject);
            // Destroy takes effect at the end of the frame, so the static reference is cleared at
            // once to make Ball.Instance null checks see no ball meanwhile.
            Ball.Instance = null;
        }
    }
    void DestroyTeam()
    {
        // The list is not cleared here; InitTeam clears it, so a destroy must be followed by
        // InitTeam (as GenTeams does) before actorList is read again.
        if (actorList.Count != 0)
        {
            fxManager.RemoveFire();
            int len = actorList.Count;
            for (int i = 0; i < len; i++)
            {
                Destroy(actorList[i].gameObject);
            }
        }
    }
    void InitExp()
    {
        exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        currentRank = fakeRankManager.GetPlayerRank();
        // Rank comes from the stored score; GetInitLevel and the analytics in ResetGame depend on
        // rankData being set here.
        rankData = CsvUtils.GetRankByScore(exp);
    }
    void InitTeam()
    {
        actorList.Clear();
        //初始化球员
        string resourcePathPlayer = CsvUtils.GetRole(skinIdPlayer).resource;
        string resourcePathEnemy = CsvUtils.GetRole(skinIdEnemy).resource;
        ragdollManager.Init(skinIdPlayer, skinIdEnemy);
        GameObject actorObjPlayer = Resources.Load("Actor/" + resourcePathPlayer) as GameObject;
        GameObject actorObjEnemy = Resources.Load("Actor/" + resourcePathEnemy) as GameObject;

        // Counts come from the current mode, so a round can have other than five per side.
        actorNum = modeManager.GetPlayerNum();
        enemyNum = modeManager.GetEnemyNum();

        //生成队员信息
        for (int i = 0; i < actorNum; i++)
        {
            GameObject obj = Instantiate(actorObjPlayer);
            obj.transform.parent = actorRoot;
            obj.transform.position = Vector3.zero;
			SetActorSkin(obj, true);

            //脚本挂载
            Actor actor = obj.AddComponent<Actor>();
            actor.teamType = E_TeamType.Player;
            // Only the first player spawned is the one under user control; the others are
            // teammates.
            actor.actorType = i == 0 ? E_ActorType.MyPlayer : E_ActorType.Mate;
            actor.name = "Player " + (i + 1);
            actor.teamId = 0;
            actor.teamPlayerId = i + 1;
            // actorId follows list position: players take 0 to actorNum-1 and enemies continue
            // from actorNum.
            actor.actorId = i;
            actorList.Add(actor);	//方便使用

            {
                exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
                currentRank = fakeRankManager.GetPlayerRank();
                rankData = CsvUtils.GetRankByScore(exp);
            }


            //低画质关闭阴影
            if (!QualityManager.isShowShadowAndOutline())
            {
                GameObject roleShadow = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                roleShadow.transform.parent = obj.transform;
                roleShadow.transform.localPosition = new Vector3(0, 0.2f, 0);
                actor.shadowObj = roleShadow;
            }
        }

        // Example: a rank id of 12 gives 12*5/20 = 3; an id of 3 gives 0.75, floored to 0 and
        // clamped to 1.
        int rank = GetInitLevel();
        // A leagueLevel of -1 means no override, so the rank from GetInitLevel is kept.
        if (Instance.modeManager.leagueLevel != -1)
        {
            rank = modeManager.leagueLevel;	//联赛教学强行替换初始value
        }

        //生成敌人信息
        for (int i = 0; i < enemyNum; i++)
        {
            GameObject obj = Instantiate(actorObjEnemy);
            obj.transform.parent = actorRoot;
            obj.transform.position = Vector3.zero;
			SetActorSkin(obj, true);


            //脚本挂载
            Actor actor = obj.AddComponent<Actor>();
            actor.name = "Enemy " + (i + 1);
            actor.teamType = E_TeamType.Enmey;
            actor.actorType = E_ActorType.Ai;
            actor.teamId = rank;
            actor.teamPlayerId = i + 1;
            actor.actorId = actorNum + i;
            actorList.Add(actor);	//方便使用
            //低画质关闭阴影
            if (!QualityManager.isShowShadowAndOutline())
            {
                GameObject roleShadow = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                roleShadow.transform.parent = obj.transform;
                roleShadow.transform.localPosition = new Vector3(0, 0.2f, 0);
                actor.shadowObj = roleShadow;
            }
        }
        // Actors are initialised only after every one is in actorList, so each Init can see the
        // full roster of both teams.
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].Init();
        }

        //复位队员位置
        ResetPos();
    }
    public void SetSkinInDunk(bool isGame)
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            SetActorSkin(actorList[i].gameObject, isGame);
        }
    }
    //生成球
    void InitBall()
    {
        int ballId = LocalDataManager.GetInventoryId(E_InventoryType.Ball);
        string resource = CsvUtils.GetBall(ballId).resource;
        GameObject actorObj = Resources.Load("Ball/" + resource) as GameObject;

        GameObject obj = Instantiate<GameObject>(actorObj);
        obj.transform.parent = actorRoot;
        // The new ball starts 10 units above the world origin.
        obj.transform.position = Vector3.up * 10f;
        Ball ball = obj.AddComponent<Ball>();
        ball.Init(ballId);
    }
    public int GetInitLevel()
    {
        // Maps the rank id onto an enemy level from 1 to 5; an id of 30 gives 7.5, floored to 7
        // and clamped to 5.
        return Mathf.Clamp(Mathf.FloorToInt(rankData.id * 5/20f),1,5);
    }
    //生成球
    public void GenBall()
    {
        DestroyBall();
        InitBall();
    }
    //生成球员
    public void GenTeams()
    {
        DestroyTeam();
        InitTeam();
    }
    public void GenKey()
    {
        // The key is always hidden first, so every early return below leaves it hidden.
        isGetKey = false;
        keyObj.SetActive(false);
        int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        if (LocalDataManager.GetLocalData(LocalDataType.GetKey, false))
            return;
        // Task levels 1 to 3 place the key at a per-level position outside the tutorial; level 4
        // never shows it, and from level 5 it shows only when the level has no video role and the
        // key count is at its recycle value.
        if (level <= 3 && Instance.modeManager.type != E_ModeStateType.Tutorial)
        {
            keyObj.SetActive(true);
            keyObj.transform.position = PointManager.Instance.GetInitKeyPos(level);
        }
        else if(level>= 5)
        {
            int keyNum = LocalDataManager.GetLocalData(LocalDataType.KeyNum, HelpUtil.keyRecyleNum);
            if (CsvUtils.GetLevelVideoRole(level) == 0 && keyNum== HelpUtil.keyRecyleNum)
            {
                
                keyObj.SetActive(true);
                keyObj.transform.position = PointManager.Instance.GetKeyPos();
                
            }
        }
        
            
    }
    public void GenTeamReward()
    {
    }

    public void Init()
    {
        InitCsv();
        FirstInit();
        fxManager.InitFx();
        fakeRankManager.Init();
        statusManager.FlurryRank();

        AnimationPos.Instance.Init();
        // The first two entries of the global dunk area setting become the aim coordinates.
        HelpUtil.AimX = GlobalCsv.Get().dunkAreaNum[0];
        HelpUtil.AimY = GlobalCsv.Get().dunkAreaNum[1];
        BgManager.Instance.InitColor();
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        // Saved experience above zero is converted once into a league level and then zeroed, so
        // this block does nothing on later launches.
        if (exp > 0)
        {
            Rank rank = CsvUtils.GetRankByScore(exp);
            LocalDataManager.SetLocalData(LocalDataType.Exp, 0);
            // Three rank ids make one league level: rank id 7 gives (7-1)/3+1 = 3, and rank id 25
            // gives 9, clamped to 7.
            int leagueLevel = (rank.id - 1) / 3 + 1;
            leagueLevel = Mathf.Clamp(leagueLevel, 1, 7);
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel,  leagueLevel);
        }
        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        // An unset scene, or one the player already owns, is replaced by the initial ad scene so
        // UpdateScene has an unowned scene to start from.
        if (sceneNum == -1|| LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneNum))
        {
            sceneNum = CsvUtils.GetInitAdScene();
            LocalDataManager.SetLocalData(LocalDataType.sceneNum, sceneNum);
            
        }
        UpdateScene();
    }

    /// <summary>
    /// 调用csv的Load
    /// </summary>
    public void InitCsv()
    {
        Csv csv = new Csv();
        CsvUtils.Load(csv);
        GlobalCsv.Load(csv);
    }

    /// <summary>
    /// 首次进入游戏的数据预备
    /// </summary>
    void FirstInit()
    {
        //旧存档预备
        if (LocalDataManager.IsFirstLogin())
        {
            CsvUtils.InitFirst();
            LocalDataManager.SetLogin();
            Platform.FlurryLogEventMap(FlurryTitle.Device, FlurryEvent.Device, QualityManager.CurrentQuality.ToString());
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "OpenGameNum");
        }

        // Runs only while the static flag is still set, so events are added to shared clips once
        // per app session and not again on scene reload.
        if (isFirst)
        {
            //新存档预备
            List<int> list = CsvUtils.GetInventoryKey(E_InventoryType.Role);
            // Tracks controllers already handled so that roles sharing a controller do not get the
            // same events added twice.
            handledControllerNames = new HashSet<string>();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject actorObj = Resources.Load("Actor/" + CsvUtils.GetRole(list[i]).resource) as GameObject;
                addAnimationEvent(actorObj);
            }
        }
    }
    private HashSet<string> handledControllerNames;

    private void addAnimationEvent(GameObject go)
    {
        // The Animator must sit on the prefab root's first child; the controller name is the
        // dedupe key.
        Animator anim = go.transform.GetChild(0).GetComponent<Animator>();
        if (handledControllerNames.Contains(anim.runtimeAnimatorController.name))
        {
            return;
        }
        handledControllerNames.Add(anim.runtimeAnimatorController.name);
        // The override controller is built only to list the controller's original clips; it is
        // never assigned to an Animator.
        AnimatorOverrideController animOverride = new AnimatorOverrideController();
        animOverride.runtimeAnimatorController = anim.runtimeAnimatorController;
        for (int i = 0; i < animOverride.clips.Length; i++)
        {
            AnimationClip clip = animOverride.clips[i].originalClip;
            if (clip.name == MyAnimationName.IdleWithBallL || clip.name == MyAnimationName.IdleWithBallR)
            {
                AnimationEvent evt = new AnimationEvent();
                // Adding an event to a clip asset affects every Animator that plays that clip,
                // calling HandleClip on scripts beside the Animator; idle-with-ball clips fire at
                // 45% of their length, run-with-ball clips at 50%.
                evt.time = clip.length * 0.45f;
                evt.functionName = "HandleClip";
                clip.AddEvent(evt);

            }
            else if (clip.name == MyAnimationName.RunWithBallL || clip.name == MyAnimationName.RunWithBallR)
            {
                AnimationEvent evt = new AnimationEvent();
                evt.time = clip.length * 0.5f;
                evt.functionName = "HandleClip";
                clip.AddEvent(evt);
            }
        }

    }
    
    /// <summary>
    /// 站位动画结束后，进行加载相关回调
    /// </summary>
    void EndDunk(Actor actor)
    {
        // Restores normal game speed before scoring is recorded.
        Time.timeScale = 1f;
        lastWinTeamType = actor.teamType;
        // Only a player-team dunk triggers score status; an additional status fires when the
        // dunker is the user-controlled player.
        if (actor.teamType == E_TeamType.Player)
        {
            statusManager.StatusScore();
            if (actor.actorType == E_ActorType.MyPlayer)
            {
                statusManager.StatusScorePlayer();
            }
        }
    }

    //重置游戏
    public void ResetGame()
    {

        // Going through the State setter re-runs the GAME branch, so audio, experience and mode
        // setup are refreshed before the actors are reset.
        State = E_State.GAME;
        fxManager.Reset();
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].ResetHalf();
        }
        int rank = modeManager.GetLevel();
        // Enemies are addressed as actorList[actorNum + i], which relies on InitTeam adding all
        // players before all enemies.
        for (int i = 0; i < enemyNum; i++)
        {
            actorList[i + actorNum].teamId = rank;
            actorList[i + actorNum].SetTeam();
        }
        // Assumes a ball already exists; GenBall must have run before ResetGame.
        Ball.Instance.Reset();
        GameCamera.Instance.CameraBehaviour.Switch3RD();
        Instance.SetSkinInDunk(true);
        BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), true);
        if(modeManager.type == E_ModeStateType.Game)
        {
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Start, rankData.id + "-" + modeManager.GetGameNum());
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Start, modeManager.GetGameNum() + "-" + modeManager.GetLevel());
            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
            {
                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + modeManager.GetGameNum() + "_Start");
            }
        }
    }

    //当球员成功扣篮时，为了保证不撞球
    void OnHighest(Actor actor)
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            // Every other actor within 100 units of the dunker is knocked into flight with its
            // heavy hit strength, whichever team it belongs to.
            if (actorList[i] != actor && Vector3.Distance(actorList[i].transform.position, actor.transform.position) < 100f)
            {
                actorList[i].bumpController.bumpSpeed = actorList[i].roleAttri.m_HeavyHitStr;
                actorList[i].MoveType = E_MoveType.Fly;
            }
        }
        AudioManager.Instance.PlaySound(SoundIds.Game_dunk);
        if (actor.teamType == E_TeamType.Player)
        {
            isPlayerDunk = true;
        }
        else
        {
            isPlayerDunk = false;
        }
        // The cheer or jeer plays 0.2 seconds after the dunk sound; isPlayerDunk carries the
        // dunker's team to that delayed call.
        Invoke(nameof(PlayDunkAudio), 0.2f);
    }
    [System.NonSerialized]
    public bool isGetKey = false;
    private bool isPlayerDunk = false;
    int rangeShaderNum;
    int mainTexShaderNum;
    [System.NonSerialized]
    public float gameTime;
    Texture skinTexture;
    /// <summary>
    /// 用以更换Shader+图片，p目的是为了使球员接近不约束捏
    /// </summary>
    public void SetActorSkin(GameObject obj,bool isGame = false)
    {
        SkinnedMeshRenderer renderer = obj.GetComponentInChildren<SkinnedMeshRenderer>();
        // With outlines enabled only the outline range changes, 0.2 in game and 0.1 otherwise; the
        // shader is left alone.
        if (QualityManager.isShowShadowAndOutline())
        {
            if (isGame)
            {
                renderer.material.SetFloat(rangeShaderNum, 0.2f);
            }
            else
            {
                renderer.material.SetFloat(rangeShaderNum, 0.1f);
            }
            return;
        }
        // Accessing renderer.material gives this renderer its own material instance. The texture
        // is read from the existing shader's property before the swap to Unlit/Texture and copied
        // into its main texture slot.
        skinTexture = renderer.material.GetTexture("_MinTex");
        renderer.material.shader = Shader.Find("Unlit/Texture");
        renderer.material.SetTexture("_MainTex", skinTexture);

    }
    private int hideFakeNum;

    void PlayDunkAudio()
    {
        if (isPlayerDunk)
        {
            AudioManager.Instance.PlaySound(SoundIds.dunkCheer);
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundIds.jeerNew);
        }
    }

    /// <summary>
    /// 获得全部Team的队员的集合
    /// </summary>
    /// <param name="isMate">去Mate还是Enemy</param>
    /// <param name="type">给出自己的类型</param>
    /// <returns></returns>
    public List<Actor> GetActor(bool isMate, E_TeamType type)
    {
        List<Actor> tempList = new List<Actor>();
        for (int i = 0; i < actorList.Count; i++)
        {
            // Parses as (teamType == type) == isMate: true returns actors on the given team, false
            // those on the other team. No actor is excluded, so a caller on the given team is in
            // its own mate list.
            if (actorList[i].teamType == type == isMate)
            {
                tempList.Add(actorList[i]);
            }
        }
        return tempList;

    }

    /// <summary>
    /// 当 isMate 为true时，获得getActorInDistance中敌方角色的集合，否则为队友角色的集合
    /// </summary>
    /// <param name="actor">获取当前角色信息</param>
    /// <param name="isMate">为true时获取同队角色，否则为相反角色</param>
    /// <param name="distance">给出距离值</param>
    /// <returns></returns>
    public List<Actor> GetActorByDistance(Actor actor, bool isMate, float distance)
    {
        List<Actor> tempList = new List<Actor>();
        for (int i = 0; i < actorList.Count; i++)
        {
            if (actorList[i] == actor)
                continue;
            // Same parse as in GetActor: isMate true keeps the caller's teammates, false keeps
            // opponents; the caller itself is skipped above.
            if (actor.teamType == actorList[i].teamType == isMate)
            {
                tempDis = actor.transform.position - actorList[i].transform.position;
                // The squared separation is compared with distance, so passing 25 keeps actors
                // closer than 5 units.
                if (tempDis.sqrMagnitude < distance)
                {
                    tempList.Add(actorList[i]);
                }
            }
        }
        return tempList;
    }

    /// <summary>
    /// Scratch vector reused by GetActorByDistance to avoid a local per iteration.
    /// </summary>
    Vector3 tempDis;
    /// <summary>
    /// 复位队员位置
    /// </summary>
    public void ResetPos()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].ResetPos();
        }
    }

    /// <summary>
    /// 隐藏队员
    /// </summary>
    public void HideAllActor()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].gameObject.SetActive(false);
        }
        if (Ball.Instance != null)
        {
            Ball.Instance.gameObject.SetActive(false);
        }
        // The shadow component is disabled here and restored through its Show method in
        // ShowAllActor.
        shadow.enabled = false;
    }

    /// <summary>
    /// 显示队员
    /// </summary>
    public void ShowAllActor()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].gameObject.SetActive(true);
        }
        if (Ball.Instance != null)
        {
            Ball.Instance.gameObject.SetActive(true);
        }
        shadow.Show();
    }

    public void UpdateScene()
    {
        sceneRewardMap.Clear();
        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        int sceneLoopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
        int sceneProgress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
        int progressMax = CsvUtils.GetProgressMax(sceneLoopNum);
        int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

        List<int> sceneKeys = CsvUtils.GetInventoryKey(E_InventoryType.Scene);
        // An unset scene leaves the map empty, so every lookup below returns its not-found value.
        if (sceneNum == -1)
        {
            return;
        }
        List<int> notHave = new List<int>();
        for (int i = 0; i < sceneKeys.Count; i++)
        {
            if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneKeys[i]))
            {
                notHave.Add(sceneKeys[i]);
            }
        }
        //重新排序
        List<int> tempKeys = new List<int>();
        // Rotates the unowned scenes so the current scene comes first: unowned [3,5,8] with
        // current scene 5 becomes [5,8,3]. If the current scene is owned or absent, the list stays
        // empty.
        for (int i = 0; i < notHave.Count; i++)
        {
            if (notHave[i] == sceneNum)
            {
                for (int j = 0; j < notHave.Count; j++)
                {
                    tempKeys.Add(notHave[(i + j) % notHave.Count]);
                }
                break;
            }
        }
        for (int i = 0; i < tempKeys.Count; i++)
        {
            // The first scene lands at the level where the current loop finishes: level 10, loop
            // length 5 and progress 2 give 10+5-2-1 = 12. Progress is then set to -1, so each
            // later step is simply the next loop's length; a following length of 6 gives 18. A
            // repeated level would make Dictionary.Add throw.
            int nextLevel = level+ progressMax - sceneProgress-1;
            sceneRewardMap.Add(nextLevel, tempKeys[i]);
            level = nextLevel;
            progressMax = (CsvUtils.GetProgressMax(sceneLoopNum + i + 1));
            sceneProgress = -1;
        }
    }
    /// <summary>
    /// 获取当前背景下一个解锁的背景
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetNextScene(int level)
    {
        // Starts from a large sentinel so the first matching key always wins; returns the unowned
        // scene at the smallest level strictly above the given one, or -1.
        int curLevel = 1000000;
        int res = -1;
        foreach (var item in sceneRewardMap.Keys)
        {
            if (item > level && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneRewardMap[item]) && curLevel > item)
            {
                curLevel = item;
                res = sceneRewardMap[item];
            }
        }
        return res;
    }
    /// <summary>
    /// 获得level对应的背景
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetSceneReward(int level)
    {
        // Only an exact level match counts; any other level returns 0.
        if (sceneRewardMap.ContainsKey(level))
        {
            return sceneRewardMap[level];
        }
        return 0;
    }
    /// <summary>
    /// 获得比这个level大且最近的背景
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetClosestSceneReward(int level)
    {
        // Picks the smallest level at or above the given one; keys of 100000 or more can never be
        // chosen, and with no match the result is 0.
        int minLevel = 100000;

        foreach (var item in sceneRewardMap.Keys)
        {
            if (level <= item && minLevel > item)
            {
                minLevel = item;
            }
        }
        if (minLevel == 100000)
        {
            return 0;
        }

        return sceneRewardMap[minLevel];




    }
    /// <summary>
    /// 获得当前关卡对应的背景
    /// </summary>
    /// <returns></returns>
    public int GetSceneNum()
    {
        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        // Returns the saved scene only if it is still scheduled at or after the current task
        // level; otherwise -1, including when the map is empty.
        if (sceneNum != -1)
        {
            foreach (var item in sceneRewardMap.Keys)
            {
                if (sceneRewardMap[item] == sceneNum && item >= level)
                {
                    return sceneNum;
                }
            }
        }
        return -1;


    }

}
