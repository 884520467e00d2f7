/*
 * Issue 4: the data layer. The tables the game ships, loaded by GameManager.InitCsv on a launch,
 * and CsvUtils's rules over them and the saved inventory and Money.
 */
using System.Globalization;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using Xunit;

public class DataTests
{
    const E_InventoryType Role = E_InventoryType.Role;
    const E_InventoryType Ball = E_InventoryType.Ball;
    const E_InventoryType Scene = E_InventoryType.Scene;

    /// <summary>List cells: '|' between items, ';' between lists; floats, in lists or alone, read the same in any culture.</summary>
    [Fact]
    public void CellsParseAsTheTablesWriteThemInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var csv = new Csv();
            Assert.Equal(new[] { 1, 2, 3, 7, 8, 9 }, csv.GetBasicRole(1).dunkAct);
            Assert.Equal(new[] { new[] { 54, 120 }, new[] { 44, 100 } }, csv.GetDunk(4).offsetNum);
            Assert.Equal(new[] { 1f, 0.3f, 1f }, csv.GetDunk(4).dunkLensSpeed);
            Assert.Equal(new[] { new[] { 15f, -10f, 0f }, new[] { 10f, -5f, 0f } }, csv.GetDunkLens(2).lensRotation);
            Assert.Equal(0.6f, csv.GetRoleAttri(1).m_HitTime);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>The highest rank whose rankExp (0, 10, 20, ... 475, 515) is at most the score.</summary>
    [Theory]
    [InlineData(-5, 1)]
    [InlineData(10, 2)]
    [InlineData(100000, 21)]
    public void RankByScore(int exp, int rankId)
    {
        Play.Start();
        Assert.Equal(rankId, CsvUtils.GetRankByScore(exp).id);
    }

    /// <summary>
    /// After the first launch (role 1, ball 1, court 1 owned): the cheapest Money role costs 300,
    /// the court 800, and a ball 100 by the random unlock (Global.unlockBall[1 owned]).
    /// </summary>
    [Theory]
    [InlineData(Role, 299, false)]
    [InlineData(Role, 300, true)]
    [InlineData(Ball, 99, false)]
    [InlineData(Ball, 100, true)]
    public void CanBuyWithTheSavedMoney(E_InventoryType type, int money, bool canBuy)
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.Money, money);
        Assert.Equal(canBuy, CsvUtils.CanBuyInventory(type));
        Assert.Equal(money >= 100, CsvUtils.CanBuyInShop());
    }

    [Fact]
    public void OwnedItemsCannotBeBoughtAndTheRandomBallPriceFollowsTheOwnedCount()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.Money, 100000);
        LocalDataManager.SetInventoryFlag(Role, 2);
        Assert.False(CsvUtils.CanBuyInventory(Role));
        LocalDataManager.SetInventoryFlag(Ball, 3);
        Assert.Equal(200, CsvUtils.GetRandomNum());
        foreach (int id in CsvUtils.GetInventoryKey(Ball))
        {
            LocalDataManager.SetInventoryFlag(Ball, id);
        }
        Assert.False(CsvUtils.CanBuyInventory(Ball));
    }

    /// <summary>Row = place 1..9, column = league level 1..7; 0 outside the table.</summary>
    [Theory]
    [InlineData(1, 10)]
    [InlineData(8, 1)]
    public void LeagueScoreAndReward(int level, int place)
    {
        Play.Start();
        Assert.Equal(0, CsvUtils.GetLeagueScore(level, place));
        Assert.Equal(0, CsvUtils.GetLeagueReward(level, place));
    }

    /// <summary>Courts 2, 3, 4 come after 3, 5, 8 levels; the last repeats.</summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 8)]
    [InlineData(3, 8)]
    public void ProgressMaxOfTheCourtLoop(int loop, int levels)
    {
        Play.Start();
        Assert.Equal(levels, CsvUtils.GetProgressMax(loop));
    }

    [Theory]
    [InlineData(3, 3, 0)]
    [InlineData(5, 0, 3)]
    [InlineData(4, 0, 0)]
    [InlineData(0, 0, 0)]
    public void TaskLevelOffersItsRoleOrBall(int level, int videoRole, int videoBall)
    {
        Play.Start();
        Assert.Equal(videoRole, CsvUtils.GetLevelVideoRole(level));
        Assert.Equal(videoBall, CsvUtils.GetLevelVideoBall(level));
    }

    /// <summary>Areas by centre x|z and size: 1 (0|450, 120x120), 3 (120|450), 4 (-90|195, 180x390), ...</summary>
    [Theory]
    [InlineData(60, 450, 1)]
    [InlineData(61, 450, 3)]
    [InlineData(10, 700, 1)]
    public void DunkCameraIsTheAreaHoldingTheBall(float x, float z, int lensId)
    {
        Play.Start();
        Assert.Equal(lensId, CsvUtils.GetDunkCamera(new Vector3(x, 80, z)).id);
    }

    [Theory]
    [InlineData(3, 2, 32)]
    [InlineData(6, 1, 0)]
    public void TeamRowByTeamAndPlayer(int teamId, int playerId, int rowId)
    {
        Play.Start();
        Team team = CsvUtils.GetTeam(teamId, playerId);
        Assert.Equal(rowId, team == null ? 0 : team.id);
    }
}
