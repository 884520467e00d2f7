/*
 * The rules the league jobs rest on: the chest payouts per session, the court-progress box's wrap to
 * the next court, the player's place in the league, the opponents' score growth and the season's
 * timing, each at its branches and bounds.
 */
using System;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

public class LeagueRulesTests
{
    static int Get(LocalDataType key, int def = 0)
    {
        return LeagueTests.Get(key, def);
    }

    // Chest session cardShow: six 20s, two 50s and a 9th card that is the session's chest role
    // (BasicRole.chestUnlock) unless there is none or it is owned, then 100.
    [Theory]
    [InlineData(1, true, 320, 0)]
    [InlineData(2, false, 320, 0)]
    [InlineData(3, false, 220, 8)]
    public void NineCardsPayTheChestAndItsRole(int cardShow, bool roleOwned, int gems, int role)
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.CardShow, cardShow);
        LocalDataManager.SetLocalData(LocalDataType.CardNum, 3);
        if (roleOwned)
        {
            LocalDataManager.SetInventoryFlag(E_InventoryType.Role, 5, false);
        }
        int owned = OwnedRoles();
        ShellManager.Instance.ShowDialogOpenCard(true);
        StandIn.RunSeconds(3.5f);
        DialogOpenCard dialog = Play.Dialog<DialogOpenCard>();
        CardItem[] cards = dialog.cardRoot.GetComponentsInChildren<CardItem>();
        for (int i = 0; i < 9; i++)
        {
            if (i % 3 == 0 && i > 0)
            {
                dialog.AdAction();
            }
            cards[i].ClickAction();
            StandIn.RunSeconds(1.2f);
        }

        Assert.Equal(gems, Get(LocalDataType.Money));
        Assert.Equal(owned + (role == 0 ? 0 : 1), OwnedRoles());
        Assert.True(role == 0 || LocalDataManager.IsHaveInventory(E_InventoryType.Role, role));
        Assert.Equal(0, Get(LocalDataType.CardNum));
        Assert.Equal(cardShow + 1, Get(LocalDataType.CardShow));
        Assert.Empty(StandIn.Exceptions);
    }

    // Court-progress box (switch 29 on: DialogOpenBoxNew). Full progress offers the court on the map
    // for the level just won, or gems once every court is owned; either way the loop moves on and
    // sceneNum points at the next court on the map, else the first one not owned.
    [Theory]
    [InlineData(new int[0], 2, 0, 1, 2, 0, 0, 2, 0, 1)]
    [InlineData(new int[0], 2, 0, 3, 4, 2, 0, 3, 1, 0)]
    [InlineData(new[] { 3 }, 4, 2, 8, 20, 4, 0, 2, 3, 0)]
    [InlineData(new[] { 2, 3, 4 }, -1, 3, 8, 30, 0, 100, -1, 4, 0)]
    public void CourtBoxWrapsToTheNextCourt(int[] owned, int sceneNum, int loop, int progress, int taskLevel,
        int court, int gems, int nextSceneNum, int nextLoop, int nextProgress)
    {
        Play.WithSwitch(29, 1, () =>
        {
            Play.Start();
            foreach (int id in owned)
            {
                LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, id, false);
            }
            LocalDataManager.SetLocalData(LocalDataType.sceneNum, sceneNum);
            LocalDataManager.SetLocalData(LocalDataType.sceneLoopNum, loop);
            LocalDataManager.SetLocalData(LocalDataType.sceneProgress, progress);
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, taskLevel);
            Play.Start(freshPrefs: false);

            ShellManager.Instance.ShowProgress();
            StandIn.RunSeconds(4f);
            DialogOpenBoxNew box = Play.Dialog<DialogOpenBoxNew>();
            if (progress >= _Scripts.CsvDataUtil.CsvUtils.GetProgressMax(loop))   // the ad button shows
            {
                box.AdAction();
            }

            Assert.True(court == 0 || LocalDataManager.IsHaveInventory(E_InventoryType.Scene, court));
            Assert.Equal(gems, Get(LocalDataType.Money));
            Assert.Equal(nextSceneNum, Get(LocalDataType.sceneNum));
            Assert.Equal(nextLoop, Get(LocalDataType.sceneLoopNum));
            Assert.Equal(nextProgress, Get(LocalDataType.sceneProgress));
            Assert.Empty(StandIn.Exceptions);
        });
    }

    // Switch 29 off: closing the full box without the ad still moves on, and the court stays locked.
    [Fact]
    public void CourtBoxClosedWithoutTheAdSkipsTheCourt()
    {
        Play.Start();
        for (int i = 0; i < 3; i++)
        {
            LeagueTests.WonMatch(2, 1);
        }
        ShellManager.Instance.ShowProgress();
        StandIn.RunSeconds(2.5f);
        Play.Dialog<DialogOpenBox>().CloseAction();

        Assert.False(LocalDataManager.IsHaveInventory(E_InventoryType.Scene, 2));
        Assert.Equal(3, Get(LocalDataType.sceneNum));
        Assert.Equal(1, Get(LocalDataType.sceneLoopNum));
        Assert.Equal(0, Get(LocalDataType.sceneProgress));
        Assert.Empty(StandIn.Exceptions);
    }

    // The player's place: the first opponent place whose score LeagueExp reaches, else last (10).
    [Theory]
    [InlineData(24, 1)]
    [InlineData(1, 10)]
    public void LeaguePlaceAtTheOpponentsScores(int leagueExp, int place)
    {
        Play.Start();
        LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, DateTime.Now.Ticks);
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, leagueExp);
        Assert.Equal(place, GameManager.Instance.fakeRankManager.GetLeagueRank());
    }

    // An opponent's score grows by integral every growCycle hours since LeagueTime, up to upperlimit.
    [Theory]
    [InlineData(2 * 3600 - 10, 24)]
    [InlineData(2 * 3600 + 10, 25)]
    [InlineData(100 * 3600, 54)]
    public void OpponentScoreGrowsWithTimeUpToTheLimit(int secondsAgo, int score)
    {
        Play.Start();
        LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, DateTime.Now.Ticks - secondsAgo * HelpUtil.secTime);
        Assert.Equal(score, GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(1));
    }

    // The season is the 3-day period of the clock that holds LeagueTime. In the same period nothing
    // changes; from an earlier one a new season starts at level 1, paying the final place only when it
    // has a reward (the paid end is LeagueTests' season job); with no LeagueTime yet a season starts
    // without a reward.
    [Theory]
    [InlineData(0, 100, 1)]
    [InlineData(1, 100, 3)]
    [InlineData(2, 0, 1)]
    public void SeasonEndsWhenTheClockLeavesItsPeriod(int when, int leagueExp, int level)
    {
        Play.Start();
        long season = DateTime.Now.Ticks / HelpUtil.leagueRefreshTime * HelpUtil.leagueRefreshTime;
        LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, when == 0 ? 0 : when == 1 ? season : season - 1);
        LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 3);
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, leagueExp);
        GameManager.Instance.fakeRankManager.InitLeague();

        Assert.Equal(level, Get(LocalDataType.LeagueLevel, 1));
        Assert.Equal(level == 1 ? 0 : leagueExp, Get(LocalDataType.LeagueExp));
        Assert.Equal(0, Get(LocalDataType.Money));
        Assert.Null(Play.Dialog<DialogRankRewardNew>());
        Assert.True(LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime) >= season);
        Assert.Empty(StandIn.Exceptions);
    }

    static int OwnedRoles()
    {
        return _Scripts.CsvDataUtil.CsvUtils.GetInventoryKey(E_InventoryType.Role).FindAll(id => LocalDataManager.IsHaveInventory(E_InventoryType.Role, id)).Count;
    }
}
