/*
 * Keeps the player's match statistics in local storage. Each method reads a counter through
 * LocalDataManager, changes it and writes it back, and several then pass the new total to
 * UnlockManager so that unlock checks see the updated value. Exp changes from rounds and from
 * whole games both end in FlurryRank, which logs an analytics event the first time each rank is
 * reached. League results pay money and league experience from the config row of the current
 * league level. Task results advance the task level, record the two scores and step the key
 * counter.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class StatusManager : MonoBehaviour
{
    /// <summary>
    /// Only a win changes stored data. League experience grows by score, and money grows by the
    /// level's winreward times score; that amount is also kept in GameManager.leagueRewardNum.
    /// Example: winreward 10 and score 3 add 3 exp and 30 money. The league level defaults to 1
    /// when none is stored.
    /// </summary>
    public void ResultLeague(bool isWin, int score = 0)
    {
        LeagueConfigNew lcfg = CsvUtils.GetLeagueConfigNew(LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1));
        int winReward = lcfg.winreward;

        int leagueExp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp);
        int money = LocalDataManager.GetLocalData(LocalDataType.Money);

        if (isWin)
        {
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, leagueExp + score);
        }
        if (isWin)
        {
            GameManager.Instance.leagueRewardNum = winReward * score;
            LocalDataManager.SetLocalData(LocalDataType.Money, money + winReward * score);
        }
    }

    /// <summary>
    /// Adds the rank table's roundAdd on a win or its roundLose on a loss to the stored Exp, which
    /// defaults to 0. Whether a loss lowers Exp depends on the sign of roundLose. Exp is saved
    /// before FlurryRank runs, because FlurryRank reads it back to find the rank.
    /// </summary>
    public void ResultRound(bool isWin)
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        if (isWin)
        {
            exp += GameManager.Instance.rankData.roundAdd;
        }
        else
        {
            exp += GameManager.Instance.rankData.roundLose;
        }

        LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
        FlurryRank();

        UnlockManager.Instance.Unlock(E_UnlockType.Exp, exp);
    }

    /// <summary>
    /// Works like ResultRound but uses rankAdd on a win and GameManager.loseGameAddExp on a loss.
    /// It then refreshes the simulated ranking and checks rank unlocks against the player's new
    /// place.
    /// </summary>
    public void ResultGame(bool isWin)
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        if (isWin)
        {
            exp += GameManager.Instance.rankData.rankAdd;
        }
        else
        {
            exp += GameManager.Instance.loseGameAddExp;
        }

        LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
        FlurryRank();

        UnlockManager.Instance.Unlock(E_UnlockType.Exp, exp);

        //发送排行榜数据
        int periods = (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime) - LocalDataManager.GetLocalData(LocalDataType.RankTime);
        // periods is the number of refresh periods since the stored RankTime: the current ticks
        // divided by HelpUtil.rankRefreshTime, minus the stored period index. GetRankList must
        // receive it before GetPlayerRank reads the result.
        GameManager.Instance.fakeRankManager.GetRankList(periods);
        int rank = GameManager.Instance.fakeRankManager.GetPlayerRank();

        UnlockManager.Instance.Unlock(E_UnlockType.Rank, rank);
    }

    public void StatusScore()
    {
        int n = LocalDataManager.GetLocalData(LocalDataType.Score, 0);
        ++n;
        LocalDataManager.SetLocalData(LocalDataType.Score, n);

        UnlockManager.Instance.Unlock(E_UnlockType.Score, n);
    }

    public void StatusScorePlayer()
    {
        int n = LocalDataManager.GetLocalData(LocalDataType.ScoreByPlayer, 0);
        ++n;
        LocalDataManager.SetLocalData(LocalDataType.ScoreByPlayer, n);
    }

    public void StatusWin(bool isWin)
    {
        //胜利后加一
        if (isWin)
        {
            int wins = LocalDataManager.GetLocalData(LocalDataType.Win, 0);
            ++wins;
            LocalDataManager.SetLocalData(LocalDataType.Win, wins);

            UnlockManager.Instance.Unlock(E_UnlockType.Win, wins);

            // The current streak grows on each win, and the best streak is raised once it is
            // passed. Example: stored streak 3 and best 3 give winStreak = 4, so best becomes 4.
            int winStreak = LocalDataManager.GetLocalData(LocalDataType.WinStreak, 0);
            ++winStreak;
            LocalDataManager.SetLocalData(LocalDataType.WinStreak, winStreak);

            int maxStreak = LocalDataManager.GetLocalData(LocalDataType.MaxStreak);
            if (winStreak > maxStreak)
            {
                LocalDataManager.SetLocalData(LocalDataType.MaxStreak, winStreak);
            }
        }
        //输了则清零
        else
        {
            LocalDataManager.SetLocalData(LocalDataType.WinStreak, 0);
        }
    }

    public void StatusGame()
    {
        int n = LocalDataManager.GetLocalData(LocalDataType.Game, 0);
        LocalDataManager.SetLocalData(LocalDataType.Game, n + 1);
    }

    public void FlurryRank()
    {
        Rank r = CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp));
        // There is one flag key per rank, RankFlag plus the rank id. A value of 0 means not yet
        // logged, so each rank's event fires only once across sessions.
        if (LocalDataManager.GetLocalData(LocalDataType.RankFlag + r.id.ToString(), 0) == 0)
        {
            LocalDataManager.SetLocalData(LocalDataType.RankFlag + r.id.ToString(), 1);
            Platform.FlurryLogEventMap(FlurryTitle.Rank, FlurryEvent.Count, r.id.ToString());
        }
    }

    public void StatusTaskScore(int score0, int score1)
    {
        GameManager.Instance.isShowTaskLevel = true;
        int taskLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        LocalDataManager.SetLocalData(LocalDataType.TaskLevel, taskLevel + 1);

        // A pair of scores is appended per task level while the pre-increment level taskLevel is
        // at most 10000, so the pairs are stored in the order the levels were completed.
        if (taskLevel <= 10000)
        {
            List<int> scores = new List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
            scores.Add(score0);
            scores.Add(score1);
            LocalDataManager.SetIntArray(LocalDataType.TaskScore, scores.ToArray());
        }

        int videoRole = CsvUtils.GetLevelVideoRole(taskLevel);
        // KeyNum cycles from 1 up to HelpUtil.keyRecyleNum. On a level whose video role is 0 it
        // wraps back to 1 once it reaches the cap; on other levels it only climbs, and it stops at
        // the cap. A missing KeyNum defaults to the cap, so the first role-0 level sets it to 1.
        // Example with cap 3: 1, 2, 3, 1.
        int keyNum = LocalDataManager.GetLocalData(LocalDataType.KeyNum, HelpUtil.keyRecyleNum);
        if (videoRole == 0)
        {
            if (keyNum >= HelpUtil.keyRecyleNum)
            {
                LocalDataManager.SetLocalData(LocalDataType.KeyNum, 1);
            }
            else
            {
                LocalDataManager.SetLocalData(LocalDataType.KeyNum, keyNum + 1);
            }
        }
        else if (keyNum < HelpUtil.keyRecyleNum)
        {
            LocalDataManager.SetLocalData(LocalDataType.KeyNum, keyNum + 1);
        }

        // The GetKey flag is cleared after every task level.
        if (LocalDataManager.GetLocalData(LocalDataType.GetKey, false))
        {
            LocalDataManager.SetLocalData(LocalDataType.GetKey, false);
        }
    }

    public void StatusScene()
    {
        int n = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
        LocalDataManager.SetLocalData(LocalDataType.sceneProgress, n + 1);
    }

}
