/// <summary>
/// Tracks a run of rounds in which each player-team dunk adds a win and each opposing dunk removes
/// one, and moves a difficulty level between 1 and 5 as results come in. EndDunk does most of the
/// work: it snapshots the previous state, updates the counters, calls ChangeCurrentLevel, logs
/// analytics, sets local tutorial flags, then opens a result dialog. Init must run before the first
/// round to reset the counters and load the starting level. RetryGame rewinds the win count to the
/// snapshot taken at the start of the last EndDunk.
/// </summary>
public class GameMode : ModeState
{
    /// <summary>
    /// Net wins in this run: raised on each win, lowered on each loss and floored at 0. GetGameNum
    /// reports it plus one.
    /// </summary>
    private int winNumInGame;
    /// <summary>
    /// Snapshots of the win count and the level, taken at the top of EndDunk before either changes.
    /// </summary>
    private int preWin;
    private int preCurrentLevel;
    /// <summary>
    /// Highest net win count reached since Init, passed to the result dialog.
    /// </summary>
    private int maxWinNum;
    private int newCurrentLevel;
    /// <summary>
    /// Scratch value written only by ChangeCurrentLevel.
    /// </summary>
    private int tempNum;
    /// <summary>
    /// Total losses since Init; RetryGame leaves it untouched.
    /// </summary>
    private int loseNum;
    private bool isWin;
    public override void EndDunk(Actor actor)
    {
        // Snapshot first, so that RetryGame, GetPreGameNum and GetPreLevel see the values from
        // before this round.
        preWin = winNumInGame;
        preCurrentLevel = newCurrentLevel;
        GameManager.Instance.State = GameManager.E_State.Half;
        // Logged before the counters change, so the round number is the one just played.
        Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Finish, GetGameNum() + "-" + GetLevel());
        Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Finish, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));
        if (actor.teamType == E_TeamType.Player)
        {
            isWin = true;
            if (actor.actorId == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.WinBySelf, GetGameNum() + "-" + GetLevel());
                Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.WinBySelf, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));
            }
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Win, GetGameNum() + "-" + GetLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Win, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));
            winNumInGame++;
        }
        else
        {
            isWin = false;
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Lose, GetGameNum() + "-" + GetLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Lose, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));
            // A loss takes away one win. At 0 wins this would reach -1, so it is clamped back to 0
            // below.
            winNumInGame--;
            loseNum++;
            if (winNumInGame < 0)
            {
                winNumInGame = 0;
            }
        }
        // Must come after the counter update, because the level step reads the new winNumInGame
        // and loseNum.
        ChangeCurrentLevel();
        if (maxWinNum < winNumInGame)
        {
            maxWinNum = winNumInGame;
        }
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            if (isWin)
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
        // GetPreGameNum reads the snapshot, so the round logged is the one just finished.
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            if (isWin)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + GetPreGameNum() + "_Win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + GetPreGameNum() + "_Fail");
            }
        }
        GameManager.Instance.statusManager.ResultRound(isWin);
        // Reaching gameTypeNum net wins ends the run and records a completed whole match, which
        // lifts the level cap in GetLevel.
        if (winNumInGame >= gameTypeNum)
        {
            if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }
            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
            }
            GameManager.Instance.statusManager.StatusWin(true);
            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
        }
        else
        {
            if (!isWin)
            {
                // On a loss, a ready video ad brings up a rematch dialog first; its ShowFive
                // callback opens the same summary dialog the other branches show directly.
                if (Platform.IsVideoAdsReady())
                {
                    _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogRematch(ShowFive, RetryGame, GameManager.Instance.ResetGame);
                }
                else
                {
                    _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
                }
            }
            else
            {
                _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
            }
        }
    }
    private void ShowFive()
    {
        _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
    }

    /// <summary>
    /// Moves newCurrentLevel by at most one step. With fewer than 3 losses, tempNum is the updated
    /// win count plus or minus one. After a win, winNumInGame is at least 1, so tempNum is at least
    /// 2 and the level rises. A loss leaving 2 wins gives tempNum 1 and the level drops, while a
    /// loss leaving 3 wins gives 2 and no change. From the third loss on, tempNum is -2, so wins no
    /// longer raise the level and every loss lowers it.
    /// </summary>
    private void ChangeCurrentLevel()
    {
        //这个算法有问题的，level会一直升，所以做了个惩罚处理
        if (loseNum < 3)
        {
            if (isWin)
            {
                tempNum = winNumInGame + 1;
            }
            else
            {
                tempNum = winNumInGame - 1;
            }
        }
        else
        {
            tempNum = -2;
        }
        if (tempNum > 1)
        {
            if (isWin)
            {
                newCurrentLevel += 1;
            }
        }
        else
        {
            if (!isWin)
            {
                newCurrentLevel -= 1;
            }
        }
        // Keeps the level within 1 to 5 however many steps pile up.
        newCurrentLevel = UnityEngine.Mathf.Clamp(newCurrentLevel, 1, 5);
    }
    /// <summary>
    /// Only the win count is rewound; the level, loseNum and maxWinNum keep this round's changes.
    /// </summary>
    public void RetryGame()
    {
        winNumInGame = preWin;
    }
    /// <summary>
    /// Until a whole match has been completed, levels 4 and 5 are reported as 3.
    /// </summary>
    public override int GetLevel()
    {
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            if (newCurrentLevel > 3)
            {
                return 3;
            }
            else
            {
                return newCurrentLevel;
            }
        }
        else
        {
            return newCurrentLevel;
        }
    }
    /// <summary>
    /// Resets the counters but not preWin or preCurrentLevel, and logs round 1 because winNumInGame
    /// is 0 at this point.
    /// </summary>
    public override void Init()
    {
        winNumInGame = 0;
        maxWinNum = 0;
        loseNum = 0;
        newCurrentLevel = GameManager.Instance.GetInitLevel();
        Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Start, GameManager.Instance.rankData.id.ToString());
        Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Start, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));
        Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Start, GetGameNum() + "-" + GetLevel());
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round1_Start");
        }
    }
    /// <summary>
    /// Constant result; in this class the end of the run is checked in EndDunk against gameTypeNum.
    /// </summary>
    public override bool IsOver()
    {
        return false;
    }
    public override bool IsWinner(E_TeamType team)
    {
        return true;
    }
    public override void EndGame()
    {
    }
    /// <summary>
    /// One-based number of the round about to be played, e.g. 2 net wins gives round 3.
    /// </summary>
    public int GetGameNum()
    {
        return winNumInGame + 1;
    }
    /// <summary>
    /// Same numbering for the round just finished, taken from the snapshot.
    /// </summary>
    public int GetPreGameNum()
    {
        return preWin + 1;
    }
    public int GetPreLevel()
    {
        return preCurrentLevel;
    }
}
