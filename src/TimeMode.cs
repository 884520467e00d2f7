/*
 * Runs the timed mode as a ModeState. Each dunk adds to the player's or the enemy's score, adjusts
 * a difficulty level kept within 1 to 5 and shows a dialog between plays, while IsOver ends the
 * round once GameManager.gameTime passes gameTypeTime. EndGame records the round. A win stores
 * both scores for the current quarter, advances quarter and wraps it to 0 after gameTypeNum
 * rounds. A tie sets isDraw and continues through DrawAction, where the next dunk ends the round.
 * A loss offers RetryAction with 20 seconds left. Reset starts the next quarter against a new
 * opponent, and Init clears everything for a new match.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using _Scripts.CsvData;

public class TimeMode : ModeState
{
    float startTime;
    public int quarter;
    int score0;
    int score1;

    int CurrentLevel;

    bool isOver;
    bool isLastThree;

    public override void EndDunk(Actor actor)
    {
        GameManager.Instance.State = GameManager.E_State.Half;
        bool isPlayerScore = false;
        if (actor.teamType == E_TeamType.Player)
        {
            score0++;
            isPlayerScore = true;
        }
        else
        {
            score1++;
            isPlayerScore = false;
        }

        // Difficulty rises when the player scores while leading by two or more, and falls when the
        // enemy scores while the player's lead is one or less. Example: 3:1 after a player dunk
        // raises it, and 2:2 after an enemy dunk lowers it. The clamp keeps it within 1 to 5.
        if ((score0 - score1) > 1)
        {
            if(isPlayerScore)
                CurrentLevel += 1;
        }
        else
        {
            if(!isPlayerScore)
                CurrentLevel -= 1;
        }
        CurrentLevel = Mathf.Clamp(CurrentLevel, 1, 5);
        (ShellManager.Instance.activeMenu as GameMenu).SetTimeScore(score0, score1);

        // In a draw period the first dunk decides the round at once instead of resuming play.
        if (isDraw)
        {
            EndGame();
        }
        else
        {
            ShellManager.Instance.ShowDialogScoreInGame(GameManager.Instance.ResetGame, score0, score1);
        }
    }

    /// <summary>
    /// Plays the timeout sound once when fewer than 3 seconds remain; isLastThree stops it from
    /// repeating. During a draw period the clock never ends the round, and isOver prevents a second
    /// true after EndGame has run.
    /// </summary>
    public override bool IsOver()
    {
        if (!isDraw)
        {
            if (gameTypeTime - GameManager.Instance.gameTime < 3 && !isLastThree)
            {
                isLastThree = true;
                AudioManager.Instance.PlaySound(SoundIds.Game_timeOut);
            }

            if (GameManager.Instance.gameTime > gameTypeTime && !isOver)
                return true;
        }
        return false;
    }

    public override bool IsWinner(E_TeamType team)
    {
        return true;
    }

    public override void EndGame()
    {
        isOver = true;
        GameManager.Instance.State = GameManager.E_State.Half;
        // str is the score gap sent to analytics: 0 in a draw period, the gap itself up to 5, and
        // 5+ above that. Example: 9:2 gives 5+.
        int diff = Mathf.Abs(score0 - score1);
        string str = diff.ToString();
        if (isDraw)
        {
            str = 0.ToString();
        }
        else if (diff > 5)
        {
            str = 5 + "+";
        }

        // A stored Exp of 0 marks the tutorial match. A decisive result is logged as the guide
        // step and sets Tutor.
        if (LocalDataManager.GetLocalData(LocalDataType.Exp) == 0 && score0 != score1)
        {
            if (score0 > score1)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Lose");
            }

            if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false) == false)
            {
                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }
        }

        if (score0 > score1)
        {
            GameManager.Instance.statusManager.StatusWin(true);
            // Scores are stored at the quarter index before it is incremented, so round 0's result
            // goes to slot 0 and quarter then counts the rounds won.
            GameManager.Instance.modeManager.timeModePlayerScore[quarter] = score0;
            GameManager.Instance.modeManager.timeModeEnemyScore[quarter] = score1;
            quarter++;

            GameManager.Instance.statusManager.ResultRound(true);
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;

            if (quarter == gameTypeNum)
            {
                if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
                {
                    LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
                }
            }
            // The second flag tells the dialog whether this win completed all gameTypeNum rounds.
            // Reset is the action for continuing.
            ShellManager.Instance.ShowDialogScore(true, quarter == gameTypeNum, this.Reset, score0, score1, isDraw);
            Platform.FlurryLogEventMap(FlurryTitle.Score, "Round" + quarter + "_Score", "Win_Difference" + str);
            if (isDraw)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + quarter, "Difficult" + CurrentLevel, "draw_win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + quarter, "Difficult" + CurrentLevel, "win");
            }

            // Wraps quarter after the final round so that the next match starts at round 0. This
            // comes after the analytics events, which report the round number counted from 1.
            if (quarter == gameTypeNum)
            {
                quarter = 0;
            }
        }
        else if (score0 == score1)
        {
            // t is the number, counted from 1, of the round being played, since quarter advances
            // only on a win.
            int t = quarter + 1;
            // A draw leaves quarter and the scores unchanged. DrawAction restarts the clock with
            // isDraw still set, so the next dunk ends the round.
            isDraw = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            ShellManager.Instance.ShowDialogScore(false, false, DrawAction, score0, score1, false);

            Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + t, "Difficult" + CurrentLevel, "draw");
        }
        else
        {
            int t = quarter + 1;
            GameManager.Instance.statusManager.ResultRound(false);
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            // A loss does not advance quarter; RetryAction replays the same round.
            ShellManager.Instance.ShowDialogScore(false, false, RetryAction, score0, score1,isDraw);

            Platform.FlurryLogEventMap(FlurryTitle.Score, "Round" + t + "_Score", "Lose_Difference" + str);
            if (isDraw)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + t, "Difficult" + CurrentLevel, "draw_lose");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + t, "Difficult" + CurrentLevel, "lose");
            }
        }
    }

    /// <summary>
    /// Continues a tied round as sudden death: the clock goes back to 0, the timing flags are
    /// cleared, and isDraw and the scores are kept.
    /// </summary>
    void DrawAction()
    {
        isOver = false;
        isLastThree = false;
        GameManager.Instance.gameTime = 0f;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Replays a lost round from its current score with 20 seconds on the clock. isDraw is cleared
    /// so that time can end the round again.
    /// </summary>
    void RetryAction()
    {
        isDraw = false;
        isOver = false;
        isLastThree = false;
        GameManager.Instance.gameTime = gameTypeTime - 20;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Prepares the next round after a win: picks the enemy skin for the mode, rebuilds the teams
    /// and background colours, and zeroes the clock, the scores and all round flags. quarter stays
    /// as EndGame left it.
    /// </summary>
    void Reset()
    {
        GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeRole();
        GameManager.Instance.GenTeams();
        BgManager.Instance.ChangeColor(LocalDataManager.GetInventoryId(E_InventoryType.Scene), GameManager.Instance.skinIdPlayer, GameManager.Instance.skinIdEnemy);
        GameManager.Instance.shadow.Show();
        GameManager.Instance.ResetGame();
        ShellManager.Instance.RefreshGameMenu();
        GameManager.Instance.gameTime = 0f;
        score0 = 0;
        score1 = 0;
        (ShellManager.Instance.activeMenu as GameMenu).SetTimeScore(score0, score1);
        Time.timeScale = 1f;
        isOver = false;
        isLastThree = false;
        isDraw = false;
    }

    public override void Init()
    {
        GameManager.Instance.gameTime = 0;
        quarter = 0;
        score0 = 0;
        score1 = 0;
        isOver = false;
        isLastThree = false;
        isDraw = false;
        // Starting difficulty comes from GameManager.GetInitLevel; from here on it changes only in
        // EndDunk.
        CurrentLevel = GameManager.Instance.GetInitLevel();
        // A stored Exp of 0 marks the start of the tutorial match for analytics.
        if(LocalDataManager.GetLocalData(LocalDataType.Exp) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }
    }

    public override int GetLevel()
    {
        return CurrentLevel;
    }



}
