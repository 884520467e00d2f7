/*
 * Runs one league match as a ModeState: Init seeds the scores, flags and difficulty level, EndDunk
 * records each goal and moves the level, IsOver watches the clock, and EndGame settles the match
 * into a win, draw or loss. Level changes are written to modeManager.leagueLevel so that the next
 * Init can continue from them. On a draw, EndGame sets isDraw, and from then on IsOver never
 * fires, so only the next goal (EndDunk calling EndGame) finishes the match. The dialog callbacks
 * DrawAction and RetryAction restart play without calling Init, so they reset the flags by hand.
 */
using UnityEngine;
using _Scripts.UI;

public class LeagueMode : ModeState
{
    private float startTime;
    /// <summary>
    /// score0 counts goals for the player team and score1 counts goals for the enemy team; the lead
    /// is always read as score0 - score1.
    /// </summary>
    private int score0, score1;
    /// <summary>
    /// Difficulty level used in this match; EndDunk clamps it to 1..5 after every goal.
    /// </summary>
    private int CurrentLevel;
    /// <summary>
    /// isOver blocks IsOver from reporting the end twice once EndGame has run; isLastThree makes
    /// the timeout sound play only once.
    /// </summary>
    private bool isOver, isLastThree;
    /// <summary>
    /// Level captured at Init, used only to tag the difficulty analytics events, so later level
    /// changes do not alter those tags.
    /// </summary>
    private int m_initLevel;

    public override void EndDunk(Actor actor)
    {
        // The state is switched to Half before any UI call, which pauses play until the dialog
        // callback resets the game.
        GameManager.Instance.State = GameManager.E_State.Half;
        bool isPlayer = false;

        if (actor.teamType == E_TeamType.Player)
        {
            score0++;
            isPlayer = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;
        }
        else
        {
            score1++;
            isPlayer = false;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
        }

        // Default lead needed before the level moves; the table can override it only when
        // Platform.GetVersion28() returns 1 and TaskLevel is at most 10.
        int levelUpLead = 1;

        if (Platform.GetVersion28() == 1)
        {
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

            if (level <= 10)
            {

                // The gradient column is chosen by the current difficulty: levels 1, 2 and 3 use
                // gradient1 to gradient3, and any other level (4 or 5) uses gradient4.
                if (CurrentLevel == 1)
                {
                    levelUpLead = _Scripts.CsvDataUtil.CsvUtils.GetLevelChange(level).gradient1;
                }

                else if (CurrentLevel == 2)
                {
                    levelUpLead = _Scripts.CsvDataUtil.CsvUtils.GetLevelChange(level).gradient2;
                }

                else if (CurrentLevel == 3)
                {

                    levelUpLead = _Scripts.CsvDataUtil.CsvUtils.GetLevelChange(level).gradient3;
                }

                else
                {
                    levelUpLead = _Scripts.CsvDataUtil.CsvUtils.GetLevelChange(level).gradient4;
                }
            }
        }




        // The level goes up only when the player scores while leading by more than levelUpLead,
        // and goes down only when the enemy scores while the lead is at or below it. For example,
        // with levelUpLead 1, a player goal to 3-1 gives a lead of 2 and raises the level, while a
        // player goal to 2-1 leaves it unchanged.
        if ((score0 - score1) > levelUpLead)
        {
            if (isPlayer)
            {
                CurrentLevel++;
            }
        }
        else
        {
            if (!isPlayer)
            {
                CurrentLevel--;
            }
        }

        CurrentLevel = Mathf.Clamp(CurrentLevel, 1, 5);
        GameManager.Instance.modeManager.leagueLevel = CurrentLevel;

        GameMenu gameMenu = _Scripts.UI._UIBase.ShellManager.Instance.activeMenu as GameMenu;
        gameMenu.SetTimeScore(score0, score1);
        // After a draw, the next goal from either side ends the match instead of resetting for
        // another play.
        if (isDraw)
        {
            EndGame();
        }
        else
        {
            //联赛过程中投篮进球，弹窗显示右上方的得分
            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogScoreInGame(GameManager.Instance.ResetGame, score0, score1);
        }

    }
    public override bool IsOver()
    {
        // While a draw is in progress, time can never end the match.
        if (!isDraw)
        {
            // Crossing gameTypeTime - 3 triggers the timeout sound, and only on the first frame it
            // is crossed.
            if (GameManager.Instance.gameTime > gameTypeTime - 3)
            {
                if (!isLastThree)
                {
                    isLastThree = true;
                    AudioManager.Instance.PlaySound(SoundIds.Game_timeOut);
                }
            }

            if (GameManager.Instance.gameTime > gameTypeTime)
            {
                if (!isOver)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override bool IsWinner(E_TeamType team)
    {
        // Returns true for every team, whatever the score.
        return true;
    }

    public override void EndGame()
    {
        // Set first so that IsOver stays false while the result dialog is open.
        isOver = true;
        GameManager.Instance.State = GameManager.E_State.Half;

        // The guide result is logged only once and only for a decisive match; a draw leaves
        // FirstGuide unset so the overtime result is logged instead.
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstGuide, false) && score0 != score1)
        {
            LocalDataManager.SetLocalData(LocalDataType.FirstGuide, true);

            if (score0 > score1)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Lose");
            }


            if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }
        }
        //Win
        if (score0 > score1)
        {
            // Stars equal the winning margin, for example 5-2 gives 3.
            GameManager.Instance.leagueStarNum = score0 - score1;
            GameManager.Instance.leagueSceneNum = GameManager.Instance.GetSceneNum();
            GameManager.Instance.leagueScore0 = score0;
            GameManager.Instance.leagueScore1 = score1;
            GameManager.Instance.statusManager.ResultLeague(true, score0 - score1);
            GameManager.Instance.statusManager.StatusScene();
            GameManager.Instance.statusManager.StatusTaskScore(score0, score1);
            GameManager.Instance.modeManager.leagueNum++;

            // After four wins the league series wraps: the count returns to 0 and leagueLevel is
            // set to -1, so the next Init takes GetInitLevel instead of the carried level.
            if (GameManager.Instance.modeManager.leagueNum == 4)
            {
                GameManager.Instance.modeManager.leagueNum = 0;
                GameManager.Instance.modeManager.leagueLevel = -1;
            }

            GameManager.Instance.modeManager.leagueGameNum++;
            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogScore1(true, null, score0, score1, isDraw);
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;

            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
            }
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            if (level < 500)
            {
                // The analytics title is bucketed by TaskLevel / 50, so level 120 maps to
                // FlurryTitle.Level + 2; the win logs level - 1, while the start and fail events
                // log level itself.
                Platform.FlurryLogEventMap(FlurryTitle.Level + level / 50, FlurryEvent.LevelWin, (level - 1).ToString());
            }
            //联赛统计
            int winGrade = score0 - score1;
            // The margin sent to analytics is capped at 10, so 14-2 is logged as "win10".
            if (winGrade > 10)
            {
                winGrade = 10;
            }
            Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel.ToString(), "win" + winGrade.ToString());
        }
        else if (score0 == score1)
        {
            // The scores are kept, and DrawAction continues the same match into overtime.
            isDraw = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogScore1(false, DrawAction, score0, score1, false);
        }
        else
        {
            GameManager.Instance.statusManager.ResultLeague(false, 0);
            // A loss ends the series: leagueLevel -1 and leagueNum 0 make the next Init start from
            // GetInitLevel.
            GameManager.Instance.modeManager.leagueLevel = -1;
            GameManager.Instance.modeManager.leagueNum = 0;
            GameManager.Instance.modeManager.leagueGameNum++;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogScore1(false, RetryAction, score0, score1, isDraw);
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            if (level < 500)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Level + level / 50, FlurryEvent.LevelFail, level.ToString());
            }
            //联赛统计
            int winGrade = score1 - score0;
            if (winGrade > 10)
            {
                winGrade = 10;
            }
            Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel.ToString(), "fail" + winGrade.ToString());
        }
    }

    void DrawAction()
    {
        isOver = false;
        isLastThree = false;
        // Scores and isDraw are left as they are, so play resumes tied, and IsOver stays false
        // until a goal is scored.
        GameManager.Instance.gameTime = 0;
        GameManager.Instance.ResetGame();
        // Restores normal speed for the resumed play.
        Time.timeScale = 1;
    }

    void RetryAction()
    {
        isDraw = false;
        isOver = false;
        isLastThree = false;
        // The retry drops to the easiest level, and the scores are not reset.
        CurrentLevel = 1;
        GameManager.Instance.modeManager.leagueLevel = CurrentLevel;
        // The clock is placed 20 before gameTypeTime, so the retry lasts only that remaining span
        // and IsOver fires when it ends.
        GameManager.Instance.gameTime = gameTypeTime - 20;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1;
    }

    public override void Init()
    {
        GameManager.Instance.gameTime = 0;
        score0 = 0;
        score1 = 0;
        isOver = false;
        isLastThree = false;
        isDraw = false;

        // A leagueLevel of -1, set after a loss or a completed series, means start fresh from
        // GetInitLevel; otherwise the level reached in the previous match carries over.
        if (GameManager.Instance.modeManager.leagueLevel == -1)
        {
            CurrentLevel = GameManager.Instance.GetInitLevel();
        }
        else
        {
            CurrentLevel = GameManager.Instance.modeManager.leagueLevel;
        }

        m_initLevel = CurrentLevel;

        // An experience value of 0 is used to log the guide step start.
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }

        // The rank, league experience and money are snapshotted before the match, so they can be
        // compared after it.
        GameManager.Instance.fakeRankManager.oldRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
        GameManager.Instance.leagueExp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
        GameManager.Instance.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

        int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        if (level < 500)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Level + level / 50, FlurryEvent.LevelStart, level.ToString());
        }
        Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel.ToString(), "Start");

        string leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1).ToString();
        Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.LevelNum, leagueLevel);

    }
    public override int GetLevel()
    {
        return CurrentLevel;
    }
}
