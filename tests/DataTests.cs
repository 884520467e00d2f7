/*
 * Issue 4: the data layer. The tables the game ships, loaded by GameManager.InitCsv on a launch,
 * and CsvUtils's rules over them and the saved inventory and Money.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using Xunit;

public class DataTests
{
    const E_InventoryType Role = E_InventoryType.Role;
    const E_InventoryType Ball = E_InventoryType.Ball;
    const E_InventoryType Scene = E_InventoryType.Scene;

    [Fact]
    public void LaunchLoadsEveryRowOfAllNineteenTables()
    {
        Play.Start();
        Assert.Empty(StandIn.Exceptions);
        Csv csv = (Csv)typeof(CsvUtils).GetField("csv", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "data"), "*.csv");
        Assert.Equal(19, files.Length);
        foreach (string file in files)
        {
            string table = Path.GetFileNameWithoutExtension(file);
            int rows = File.ReadAllLines(file).Count(line => line.Trim().Length > 0) - 3;
            var keys = (ICollection)typeof(Csv).GetMethod("KeysOf" + table).Invoke(csv, null);
            Assert.True(rows == keys.Count, table + ": " + keys.Count + " of " + rows + " rows");
        }
        Assert.NotNull(GlobalCsv.Get());
    }

    [Fact]
    public void FirstLaunchOwnsAndSelectsGlobalsBaseItemsWithoutNewMarks()
    {
        Play.Start();
        Global global = GlobalCsv.Get();
        foreach (var (type, id) in new[] { (Role, global.baseRoleID), (Ball, global.baseBallID), (Scene, global.baseSceneID) })
        {
            Assert.True(LocalDataManager.IsHaveInventory(type, id), type.ToString());
            Assert.Equal(id, LocalDataManager.GetInventoryId(type));
            Assert.False(LocalDataManager.IsNewInventory(type, id), type.ToString());
        }
    }

    /// <summary>List cells: '|' between items, ';' between lists, floats read the same in any culture.</summary>
    [Fact]
    public void ListCellsParseAsTheTablesWriteThemInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var csv = new Csv();
            Assert.Equal(new[] { 1, 2, 3, 7, 8, 9 }, csv.GetBasicRole(1).dunkAct);
            Assert.Equal(new[] { new[] { 54, 120 }, new[] { 44, 100 } }, csv.GetDunk(4).offsetNum);
            Assert.Equal(new[] { 1f, 0.3f, 1f }, csv.GetDunk(4).dunkLensSpeed);
            Assert.Equal(new[] { 0.6f, 0.8f, 1.0f }, csv.GetGlobal(csv.KeysOfGlobal().First()).tableTime);
            Assert.Equal(new[] { new[] { 15f, -10f, 0f }, new[] { 10f, -5f, 0f } }, csv.GetDunkLens(2).lensRotation);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>The highest rank whose rankExp (0, 10, 20, ... 475, 515) is at most the score.</summary>
    [Theory]
    [InlineData(-5, 1)]
    [InlineData(0, 1)]
    [InlineData(9, 1)]
    [InlineData(10, 2)]
    [InlineData(514, 20)]
    [InlineData(515, 21)]
    [InlineData(100000, 21)]
    public void RankByScore(int exp, int rankId)
    {
        Play.Start();
        Assert.Equal(rankId, CsvUtils.GetRankByScore(exp).id);
    }

    [Theory]
    [InlineData(Role, 2, 7, 300)]
    [InlineData(Ball, 4, 2, 30)]
    [InlineData(Scene, 4, 7, 800)]
    public void UnlockTypeAndNumberAreTheTwoPartsOfTheCell(E_InventoryType type, int id, int unlockType, int number)
    {
        Play.Start();
        Assert.Equal(unlockType, CsvUtils.GetUnlockType(type, id));
        Assert.Equal(number, CsvUtils.GetUnlockNum(type, id));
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
    [InlineData(Scene, 799, false)]
    [InlineData(Scene, 800, true)]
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
        Assert.Equal(100, CsvUtils.GetRandomNum());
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
    [InlineData(1, 1, 24, 100)]
    [InlineData(7, 1, 96, 700)]
    [InlineData(4, 6, 20, 60)]
    [InlineData(3, 7, 12, 0)]
    [InlineData(7, 9, 8, 0)]
    [InlineData(1, 10, 0, 0)]
    [InlineData(0, 1, 0, 0)]
    [InlineData(8, 1, 0, 0)]
    public void LeagueScoreAndReward(int level, int place, int score, int reward)
    {
        Play.Start();
        Assert.Equal(score, CsvUtils.GetLeagueScore(level, place));
        Assert.Equal(reward, CsvUtils.GetLeagueReward(level, place));
        if (place == 1)
        {
            Assert.Equal(reward, CsvUtils.GetLeagueReward(level));
        }
    }

    /// <summary>Courts 2, 3, 4 come after 3, 5, 8 levels; the last repeats.</summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 5)]
    [InlineData(2, 8)]
    [InlineData(3, 8)]
    [InlineData(50, 8)]
    public void ProgressMaxOfTheCourtLoop(int loop, int levels)
    {
        Play.Start();
        Assert.Equal(levels, CsvUtils.GetProgressMax(loop));
    }

    [Theory]
    [InlineData(3, 3, 0, 3, 0)]
    [InlineData(5, 0, 3, 0, 3)]
    [InlineData(7, 6, 0, 6, 0)]
    [InlineData(9, 0, 6, 0, 6)]
    [InlineData(4, 0, 0, 0, 0)]
    [InlineData(0, 0, 0, 0, 0)]
    public void TaskLevelOffersItsRoleOrBall(int level, int videoRole, int videoBall, int rewardRole, int rewardBall)
    {
        Play.Start();
        Assert.Equal(videoRole, CsvUtils.GetLevelVideoRole(level));
        Assert.Equal(videoBall, CsvUtils.GetLevelVideoBall(level));
        Assert.Equal(rewardRole, CsvUtils.GetLevelRewardRole(level));
        Assert.Equal(rewardBall, CsvUtils.GetLevelRewardBall(level));
    }

    [Theory]
    [InlineData(1, 5)]
    [InlineData(3, 8)]
    [InlineData(2, -1)]
    [InlineData(0, -1)]
    public void CardShowRole(int cardShow, int role)
    {
        Play.Start();
        Assert.Equal(role, CsvUtils.GetRoleByCardShow(cardShow));
    }

    [Fact]
    public void InitAdSceneIsTheFirstCourtNotOwned()
    {
        Play.Start();
        Assert.Equal(2, CsvUtils.GetInitAdScene());
        Assert.Equal(2, LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1));
        LocalDataManager.SetInventoryFlag(Scene, 2);
        Assert.Equal(3, CsvUtils.GetInitAdScene());
        LocalDataManager.SetInventoryFlag(Scene, 3);
        LocalDataManager.SetInventoryFlag(Scene, 4);
        Assert.Equal(-1, CsvUtils.GetInitAdScene());
    }

    /// <summary>Areas by centre x|z and size: 1 (0|450, 120x120), 3 (120|450), 4 (-90|195, 180x390), ...</summary>
    [Theory]
    [InlineData(0, 450, 1)]
    [InlineData(60, 450, 1)]
    [InlineData(61, 450, 3)]
    [InlineData(-120, 400, 2)]
    [InlineData(90, 100, 5)]
    [InlineData(-90, -300, 6)]
    [InlineData(0, 0, 4)]
    [InlineData(10, 700, 1)]
    public void DunkCameraIsTheAreaHoldingTheBall(float x, float z, int lensId)
    {
        Play.Start();
        Assert.Equal(lensId, CsvUtils.GetDunkCamera(new Vector3(x, 80, z)).id);
    }

    [Theory]
    [InlineData(0, 1, 1)]
    [InlineData(3, 2, 32)]
    [InlineData(5, 5, 55)]
    [InlineData(6, 1, 0)]
    [InlineData(1, 6, 0)]
    public void TeamRowByTeamAndPlayer(int teamId, int playerId, int rowId)
    {
        Play.Start();
        Team team = CsvUtils.GetTeam(teamId, playerId);
        Assert.Equal(rowId, team == null ? 0 : team.id);
    }
}
