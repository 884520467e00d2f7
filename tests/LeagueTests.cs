/*
 * The jobs after a match and of the league, each driven from the host's scenes through the handler a
 * tap calls: key chests, the court-progress box, the league result, the season end, the league
 * ranking and the rank info. A dialog normally reached after a match is opened through the
 * ShellManager method the game calls at that point, after the saved state a won match leaves.
 */
using System;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test launches with Play.Start, writes saved values through LocalDataManager and opens a
/// dialog. It then advances time with StandIn.RunSeconds, so the dialog's timed steps finish before
/// its buttons or saved values are checked.
/// </summary>
public class LeagueTests
{
    /// <summary>What a won league match leaves (LeagueMode.Init, then EndGame's win branch).</summary>
    public static void WonMatch(int score0, int score1)
    {
        GameManager gm = GameManager.Instance;
        // Read before ResultLeague runs, so oldRank keeps the standing from before this match.
        gm.fakeRankManager.oldRank = gm.fakeRankManager.GetLeagueRank();
        gm.leagueExp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
        gm.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        // The star count is the margin: a 3-1 win gives 2 and a 4-0 win gives 4.
        gm.leagueStarNum = score0 - score1;
        gm.leagueSceneNum = gm.GetSceneNum();
        gm.statusManager.ResultLeague(true, score0 - score1);
        gm.statusManager.StatusScene();
        gm.statusManager.StatusTaskScore(score0, score1);
    }

    public static int Get(LocalDataType key, int def = 0)
    {
        return LocalDataManager.GetLocalData(key, def);
    }

    [Fact]
    public void KeyChestsOpenThreeCardsAndThreeMoreByAdThenGoOnToTheResult()
    {
        Play.Start();
        WonMatch(3, 1);
        // Three keys, and each opening spends one, so this round opens three cards.
        LocalDataManager.SetLocalData(LocalDataType.CardNum, 3);
        int money = Get(LocalDataType.Money);
        ShellManager.Instance.ShowDialogOpenCard(true);
        StandIn.RunSeconds(3.5f);
        DialogOpenCard dialog = Play.Dialog<DialogOpenCard>();
        CardItem[] cards = dialog.cardRoot.GetComponentsInChildren<CardItem>();
        Assert.Equal(9, cards.Length);

        // Four clicks against three keys, 1.2 seconds apart so that each card's turn finishes. The
        // checks below expect CardNum at zero and money from only two cards, so the fourth click
        // opens nothing.
        for (int i = 0; i < 4; i++)
        {
            cards[i].ClickAction();
            StandIn.RunSeconds(1.2f);
        }
        Assert.Equal(0, Get(LocalDataType.CardNum));
        Assert.Equal(2, Get(LocalDataType.CardShow, 1));
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 5));   // session 1's role, among the first three
        int afterThree = Get(LocalDataType.Money);
        // One of the three cards is the role, so two pay 20 or 50 each: 2×20 = 40 up to 2×50 =
        // 100.
        Assert.InRange(afterThree - money, 40, 100);                               // two of the 20/50 cards

        Assert.True(dialog.buttonAd.activeSelf);
        dialog.AdAction();
        // The clicks start at the card that was clicked without a key. The range 60 to 120 is
        // three cards at 20 or 50 each.
        for (int i = 3; i < 7; i++)
        {
            cards[i].ClickAction();
            StandIn.RunSeconds(1.2f);
        }
        Assert.InRange(Get(LocalDataType.Money) - afterThree, 60, 120);            // three more cards
        Assert.Equal(2, Get(LocalDataType.CardShow, 1));

        // Closing leads on to DialogResultProgress rather than back to a menu.
        dialog.CloseAction();
        StandIn.RunSeconds(1f);
        Assert.Null(Play.Dialog<DialogOpenCard>());
        Assert.NotNull(Play.Dialog<DialogResultProgress>());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void CourtBoxAtFullProgressUnlocksTheCourtByAdAndPointsAtTheNext()
    {
        Play.Start();
        Assert.Equal(2, Get(LocalDataType.sceneNum));
        // Three wins by 2 fill the court-progress bar, which the downRoot check below relies on.
        for (int i = 0; i < 3; i++)
        {
            WonMatch(4, 2);
        }
        ShellManager.Instance.ShowProgress();
        StandIn.RunSeconds(2.5f);
        DialogOpenBox box = Play.Dialog<DialogOpenBox>();
        Assert.True(box.downRoot.activeSelf);                                     // shown once the bar is full

        // The ad owns and equips court 2, clears sceneProgress, raises sceneLoopNum to 1 and moves
        // sceneNum to 3, the next court.
        box.AdAction();
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Scene, 2));
        Assert.Equal(2, LocalDataManager.GetInventoryId(E_InventoryType.Scene));
        Assert.Equal(0, Get(LocalDataType.sceneProgress));
        Assert.Equal(1, Get(LocalDataType.sceneLoopNum));
        Assert.Equal(3, Get(LocalDataType.sceneNum));

        box.CloseAction();
        StandIn.RunSeconds(1f);
        Assert.Null(Play.Dialog<DialogOpenBox>());
        Assert.NotNull(Play.Dialog<DialogResultProgress>());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void LeagueResultPaysFiveTimesByAdAndPromotesAtFirstPlace()
    {
        Play.Start();
        // 10 points before the match plus the 4 this win gives make 14.
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 10);
        WonMatch(4, 0);
        Assert.Equal(40, Get(LocalDataType.Money));
        Assert.Equal(4, GameManager.Instance.fakeRankManager.GetLeagueRank());   // 14 points: behind 24, 20 and 17
        int[] roster = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
        ShellManager.Instance.ShowProgress();
        // After one win ShowProgress opens DialogResultProgress directly, whereas after three wins
        // it opened DialogOpenBox first.
        StandIn.RunSeconds(2.5f);
        DialogResultProgress result = Play.Dialog<DialogResultProgress>();
        Assert.True(result.downRoot.activeSelf);                                  // the buttons, after the bar

        // The ad pays the win five times: exp 10 + 4×5 = 30 and money 40×5 = 200.
        result.AdAction();
        Assert.Equal(30, Get(LocalDataType.LeagueExp));
        Assert.Equal(200, Get(LocalDataType.Money));
        // 30 passes bronze's top row of 24, so once the bar runs the player is first and is
        // promoted: exp is reset and 100 money is added.
        StandIn.RunSeconds(2.5f);
        Assert.Equal(2, Get(LocalDataType.LeagueLevel));
        Assert.Equal(0, Get(LocalDataType.LeagueExp));
        Assert.Equal(300, Get(LocalDataType.Money));                              // + bronze's first-place reward
        Assert.NotEqual(roster, LocalDataManager.GetIntArray(LocalDataType.LeagueName));

        result.CloseAction();
        StandIn.RunSeconds(4f);
        Assert.Null(Play.Dialog<DialogResultProgress>());
        Assert.IsType<StartMenu>(ShellManager.Instance.activeMenu);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SeasonEndPaysTheFinalPlaceAndStartsANewSeasonAtLevelOne()
    {
        Play.Start();
        // Rounds now down to a season boundary: with a period of 100 ticks and now at 1234, season
        // is 1200.
        long season = DateTime.Now.Ticks / HelpUtil.leagueRefreshTime * HelpUtil.leagueRefreshTime;
        LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, season - HelpUtil.leagueRefreshTime);   // last season
        LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 3);
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 95);                // 2nd in gold: 40+50 <= 95 < 48+50
        int[] roster = LocalDataManager.GetIntArray(LocalDataType.LeagueName);

        // freshPrefs false keeps the saved season, level and exp, so this launch finds the season
        // over and opens the reward.
        Play.Start(freshPrefs: false);                                             // back on the home screen
        DialogRankRewardNew reward = Play.Dialog<DialogRankRewardNew>();
        Assert.Equal("+210", reward.labelNum.text);
        // The 210 is already paid while the reward dialog shows, before it is closed.
        Assert.Equal(210, Get(LocalDataType.Money));
        Assert.Equal(1, Get(LocalDataType.LeagueLevel));
        Assert.Equal(0, Get(LocalDataType.LeagueExp));
        Assert.True(LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime) >= season);
        Assert.NotEqual(roster, LocalDataManager.GetIntArray(LocalDataType.LeagueName));

        // Money is still 210 after DialogGetMoney closes, so that dialog shows the sum without
        // paying it again.
        reward.CloseAction();
        StandIn.RunSeconds(0.5f);
        Assert.Equal("+210", Play.Dialog<DialogGetMoney>().labelInfo.text);
        StandIn.RunSeconds(2f);
        Assert.Null(Play.Dialog<DialogGetMoney>());
        Assert.Equal(210, Get(LocalDataType.Money));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RankingShowsTheTiersWithThePlayersRowFromLeagueExp()
    {
        Play.Start();
        // LeagueTime at now keeps the season current, so no season-end reward opens first.
        LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, DateTime.Now.Ticks);
        // 15 falls between the rows 17 and 14, so the player takes the fourth row.
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 15);
        ((StartMenu)ShellManager.Instance.activeMenu).RankAction();
        StandIn.RunSeconds(2f);
        DialogRankLeagueNewNew dialog = Play.Dialog<DialogRankLeagueNewNew>();
        RankGroupItem[] tiers = dialog.wrapContent.GetComponentsInChildren<RankGroupItem>();

        RankGroupItem bronze = tiers.Single(t => t.labelName.text == "Bronze");
        RankGroupItemChild[] rows = bronze.GetComponentsInChildren<RankGroupItemChild>();
        Assert.Equal(10, rows.Length);
        Assert.Equal(new[] { "24", "20", "17", "15", "14", "11", "8", "6", "4", "2" }, rows.Select(r => r.labelStar.text));
        Assert.Equal("玩家", rows[3].labelName.text);
        Assert.Equal("35", rows[3].labelMoney.text);
        int[] roster = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
        Assert.Equal(GameManager.Instance.fakeRankManager.GetNameById(roster[0]), rows[0].labelName.text);
        // Rows below the player's sit one place behind the roster arrays: row 4 takes flag index
        // 3.
        Assert.Equal("UI_flag_" + LocalDataManager.GetIntArray(LocalDataType.LeagueFlag)[3], rows[4].spriteFlag.spriteName);

        RankGroupItem silver = tiers.Single(t => t.labelName.text == "Silver");
        Assert.Equal("36", silver.GetComponentsInChildren<RankGroupItemChild>()[0].labelStar.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RankInfoShowsTheRankThatExpGives()
    {
        Play.Start();
        // Exp, not LeagueExp, picks the rank this dialog shows: 50 gives Silver II.
        LocalDataManager.SetLocalData(LocalDataType.Exp, 50);
        ((StartMenu)ShellManager.Instance.activeMenu).InfoAction();
        StandIn.RunSeconds(0.5f);
        DialogInfo info = Play.Dialog<DialogInfo>();
        Assert.Equal("50", info.labelNum.text);
        Assert.Equal("Silver II", info.labelLevel.text);
        Assert.Equal("baiyinduanwei", info.rankLogo.spriteName);
        Assert.Empty(StandIn.Exceptions);
    }
}
