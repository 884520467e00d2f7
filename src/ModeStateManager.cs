/*
 * Keeps one reusable ModeState per mode type and forwards match events to the active one. Start
 * builds the map and hooks dunk endings, and Init, run once, picks tutorial or league and
 * initialises it. Each frame outside a dunk, the active mode is asked whether play is over and, if
 * so, told to end the game. InitTimeMode fills four parallel per-quarter opponent tables that the
 * time-mode getters index by the current quarter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using _Scripts.CsvData;
using _Scripts.CsvDataUtil;

/// <summary>
/// The manager reads the count and timing fields, calls Init once, EndDunk after each dunk, and
/// EndGame on any frame IsOver holds outside a dunk.
/// </summary>
public abstract class ModeState
{
    public int playerNum = 5;

    public int enemyNum = 5;

    public int gameTypeNum = 0;

    public int gameTypeTime = 0;

    /// <summary>
    /// When set, GetTime counts up from elapsed time with a plus sign instead of counting down.
    /// </summary>
    public bool isDraw = false;

    public abstract void Init();

    public abstract bool IsOver();

    public abstract void EndDunk(Actor actor);

    public abstract bool IsWinner(E_TeamType team);

    public abstract void EndGame();

    public abstract int GetLevel();
}

public class ModeStateManager : MonoBehaviour
{
    [NonSerialized]
    public int leagueLevel = -1;

    private int timeLen = 60;

    private Dictionary<E_ModeStateType, ModeState> modeMap;

    private ModeState current;


    [NonSerialized]
    public E_ModeStateType type;
    [NonSerialized]
    public int tutorNum = 0;
    [NonSerialized]
    public int leagueNum = 0;
    [NonSerialized]
    public int leagueGameNum;
    public bool isInit = false;
    [NonSerialized]
    public int enemyflagNum = 0;
    [NonSerialized]
    public int[] timeModePlayerScore;
    [NonSerialized]
    public int[] timeModeEnemyScore;
    [NonSerialized]
    public int[] timeModeRank;

    private string[] timeModeName;
    [NonSerialized]
    public int[] timeModeRole;


    void Start()
    {
        this.modeMap = new Dictionary<E_ModeStateType, ModeState>();
        this.modeMap.Add(E_ModeStateType.Game, new GameMode());
        this.modeMap.Add(E_ModeStateType.Time, new TimeMode());
        this.modeMap.Add(E_ModeStateType.Playoff, new PlayoffMode());
        this.modeMap.Add(E_ModeStateType.Tutorial, new TutorialMode());
        this.modeMap.Add(E_ModeStateType.League, new LeagueMode());

        // EndDunk forwards straight to current, so dunks must not end before Init picks a mode.
        GameManager.Instance.OnExitDunkAction += this.EndDunk;

        this.type = E_ModeStateType.League;


    }

    private void EndDunk(Actor actor)
    {
        this.current.EndDunk(actor);
    }

    void Update()
    {
        if (this.current != null)
        {
            // Skipping the end check during a dunk means a match cannot end mid-dunk.
            if (!Ball.Instance.isDunk)
            {
                if (current.IsOver())
                {
                    this.current.EndGame();
                }
            }
        }
    }

    public int GetPlayerNum()
    {
        // Before a mode is chosen, counts and level default to 1.
        if (this.current == null)
        {
            return 1;
        }
        return this.current.playerNum;
    }

    public int GetEnemyNum()
    {
        if (this.current == null)
        {
            return 1;
        }
        return this.current.enemyNum;
    }

    public int GetLevel()
    {
        if (this.current == null)
        {
            return 1;
        }
        return this.current.GetLevel();
    }

    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            // Tutorial has 2 steps, or 3 when Platform.GetVersion32() returns 1.
            int tutorStepCount = 2;
            if (Platform.GetVersion32() == 1)
            {
                tutorStepCount = 3;
            }
            // Tutorial runs while the stored Tutor flag is unset and fewer steps than tutorStepCount
            // are done, for example tutorNum 2 with 3 steps. Otherwise League runs with the
            // 60-second timeLen.
            if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false) && GameManager.Instance.modeManager.tutorNum < tutorStepCount)
            {
                this.type = E_ModeStateType.Tutorial;
                this.current = this.modeMap[this.type];
                this.current.gameTypeNum = this.tutorNum;
            }
            else
            {
                this.type = E_ModeStateType.League;
                this.current = this.modeMap[this.type];
                this.current.gameTypeTime = this.timeLen;
            }
            this.current.Init();
        }


    }

    public void InitTimeMode(int lastId = -1)
    {
        // Each opponent's rank is the stored-experience rank id plus a random -3..3 (the int
        // maximum is exclusive), clamped to 1..21; for example id 20 plus 3 gives 23, stored as
        // 21.
        Rank rank = CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
        this.timeModeRank = new int[4];
        this.timeModeName = new string[4];
        this.timeModeRole = new int[4];
        this.timeModePlayerScore = new int[4];
        this.timeModeEnemyScore = new int[4];
        int role = LocalDataManager.GetLocalData(LocalDataType.RoleId, 0);
        for (int i = 0; i < 4; i++)
        {
            this.timeModeRank[i] = rank.id + UnityEngine.Random.Range(-3, 4);
            this.timeModeRank[i] = Mathf.Clamp(this.timeModeRank[i], 1, 21);
            this.timeModeName[i] = GameManager.Instance.fakeRankManager.GetRdName();
            // The first role is derived from the player's role and lastId, and each later one from
            // the role before it.
            if (i == 0)
            {
                this.timeModeRole[i] = CsvUtils.GetEnemyNum(role, lastId);
            }
            else
            {
                this.timeModeRole[i] = CsvUtils.GetEnemyNum(role, this.timeModeRole[i - 1]);
            }
        }
        this.enemyflagNum = UnityEngine.Random.Range(0, HelpUtil.flagNum);
    }

    public int GetTimeModeQuarter()
    {
        // Unchecked cast: valid only while the current mode is TimeMode.
        return (this.current as TimeMode).quarter;
    }

    public int GetTimeModeRole()
    {
        // Before Init or outside time mode the first entry is used; all these tables exist only
        // after InitTimeMode, and quarter must stay in 0..3.
        if (!isInit)
        {
            return this.timeModeRole[0];
        }
        if (!(this.current is TimeMode))
        {
            return this.timeModeRole[0];
        }
        return this.timeModeRole[(this.current as TimeMode).quarter];
    }

    public int GetTimeModeFirstRole()
    {
        return this.timeModeRole[0];
    }

    public string GetTimeModeName()
    {
        if (!isInit)
        {
            return this.timeModeName[0];
        }
        if (!(this.current is TimeMode))
        {
            return this.timeModeName[0];
        }
        return this.timeModeName[(this.current as TimeMode).quarter];
    }

    public int GetTimeModeRank()
    {
        if (!isInit)
        {
            return this.timeModeRank[0];
        }
        if (!(this.current is TimeMode))
        {
            return this.timeModeRank[0];
        }
        return this.timeModeRank[(this.current as TimeMode).quarter];
    }

    public string GetTime()
    {
        // Example: gameTypeTime 60 with 20 s elapsed leaves 40, scaled by 1.5 to 60 and shown as
        // 01:00; in a draw, 70 s elapsed becomes 105, shown as +01:45. Remaining time is floored
        // at 0.
        float time = 0;
        if (this.current.isDraw)
        {
            time = GameManager.Instance.gameTime;
        }
        else
        {
            time = (this.current.gameTypeTime) - GameManager.Instance.gameTime;
            if (time < 0)
            {
                time = 0;
            }
        }
        time *= 1.5f;
        int min = (int)time / 60;
        int sec = (int)time % 60;
        if (this.current.isDraw)
        {
            return "+" + min.ToString("00") + ":" + sec.ToString("00");
        }
        else
        {
            return min.ToString("00") + ":" + sec.ToString("00");
        }
    }

    public int GetGameNum()
    {
        // These three assume the current mode is a GameMode; otherwise the as-cast yields null.
        return (this.current as GameMode).GetGameNum();
    }

    public int GetPreGameNum()
    {
        return (this.current as GameMode).GetPreGameNum();
    }

    public int GetPreLevel()
    {
        return (this.current as GameMode).GetPreLevel();
    }
}
