/*
 * Rules and branches the home and shop jobs rest on: unlock thresholds per stat, buying and the random
 * ball with too little Money, the order in which the back key closes dialogs, and the level road of
 * the home screen that A/B switch 30 gives (StartNewMenu's NewRoadBgItem).
 */
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

public class HomeRulesTests
{
    // Ball 5 unlocks at 20 steals, and by no other stat (reaching a threshold is HomeTests' unlock job).
    [Theory]
    [InlineData(E_UnlockType.Steal, 19)]
    [InlineData(E_UnlockType.Exp, 1000)]
    public void UnlockOwnsAnItemOnceItsOwnStatReachesTheThreshold(E_UnlockType type, int stat)
    {
        Play.Start();
        UnlockManager.Instance.Unlock(type, stat);
        Assert.False(LocalDataManager.IsHaveInventory(E_InventoryType.Ball, 5));
        Assert.False(LocalDataManager.IsNewInventory(E_InventoryType.Ball, 5));
        Assert.False(ShellManager.Instance.unlock.gameObject.activeSelf);
    }

    // Role 2 costs 300; ball 4 is unlocked by bumps and is not for sale.
    [Theory]
    [InlineData(E_InventoryType.Role, 2, 299, false, 299)]
    [InlineData(E_InventoryType.Role, 2, 300, true, 0)]
    [InlineData(E_InventoryType.Ball, 4, 1000, false, 1000)]
    public void BuyNeedsAMoneyItemAndEnoughMoney(E_InventoryType type, int id, int money, bool bought, int moneyAfter)
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.Money, money);
        Assert.Equal(bought, UnlockManager.Instance.Buy(type, id));
        Assert.Equal(bought, LocalDataManager.IsHaveInventory(type, id));
        Assert.Equal(moneyAfter, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
    }

    // The random ball costs Global.unlockBall[owned balls]: 300 with three owned, so 299 buys nothing.
    [Fact]
    public void RandomBallCostsByOwnedCountAndNeedsEnoughMoney()
    {
        Play.Start();
        LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, 2, false);
        LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, 3, false);
        LocalDataManager.SetLocalData(LocalDataType.Money, 299);
        HomeTests.OpenBallShop();
        HomeTests.ShopItemOf(E_MenuType.ShopBallMenu).UnlockAction();
        Assert.Equal(299, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        Assert.Equal(3, Enumerable.Range(1, 6).Count(id => LocalDataManager.IsHaveInventory(E_InventoryType.Ball, id)));
    }

    [Fact]
    public void BackKeyClosesTheLastOpenedDialogFirstThenActsOnTheMenu()
    {
        Play.Start();
        ((TopMenu)ShellManager.Instance.menuMap[E_MenuType.TopMenu]).SettingAction();
        StandIn.RunFrames(5);
        ((StartMenu)ShellManager.Instance.activeMenu).CountryAction();
        StandIn.RunFrames(5);

        Play.PressBack(15);
        Assert.Empty(Play.Dialogs<DialogCountry>());
        Assert.Single(Play.Dialogs<DialogSetting>());
        Play.PressBack(15);
        Assert.Empty(Play.Dialogs<DialogSetting>());
        Assert.Empty(Play.Dialogs<DialogQuery>());
        Play.PressBack(15);
        Assert.Single(Play.Dialogs<DialogQuery>());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void NewLevelRoadNumbersLevelsSpringsBackAndPlaysTheLevelUp()
    {
        Play.WithSwitch(30, 1, () =>
        {
            Play.Start();
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 3);
            LocalDataManager.SetIntArray(LocalDataType.TaskScore, 5, 2, 6, 4);
            Play.Start(freshPrefs: false);
            NewRoadBgItem road = ((StartNewMenu)ShellManager.Instance.activeMenu).roadBgItem;
            Assert.Equal("5:2", road.roadItem[0].labelScore.text);
            Assert.Equal("6:4", road.roadItem[1].labelScore.text);
            Assert.True(road.roadItem[2].labelNum.gameObject.activeSelf);
            Assert.False(road.roadItem[2].labelScore.transform.parent.gameObject.activeSelf);
            Assert.True(road.roadItem[4].rewardObj.activeSelf);
            Assert.True(road.roadObj[4].lockObj.activeSelf);

            // A drag up past the road's start goes a little beyond it; the release springs it back.
            Transform pivot = BgManager.Instance.bgRoot.transform;
            GameObject label = road.roadItem[2].gameObject;
            UICamera.currentCamera = GameCamera.Instance.MainCamera;
            StandIn.Send(label, "OnPress", true);
            StandIn.Send(label, "OnDrag", new Vector2(0, 200));
            Assert.Equal(5f, pivot.localPosition.z);
            StandIn.Send(label, "OnPress", false);
            StandIn.RunFrames(60);
            Assert.Equal(0f, pivot.localPosition.z, 2);

            GameManager.Instance.statusManager.StatusTaskScore(7, 3);
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            StandIn.RunFrames(3);
            Assert.True(ShellManager.Instance.boxObj.activeSelf);
            Assert.Same(road.roadObj[2].transform, road.fxObj.transform.parent);
            StandIn.RunFrames(130);
            Assert.False(ShellManager.Instance.boxObj.activeSelf);
            Assert.Same(road.roadObj[3].transform, road.fxObj.transform.parent);
            Assert.Equal("7:3", road.roadItem[2].labelScore.text);
            Assert.Empty(StandIn.Exceptions);
        });
    }

    [Fact]
    public void NewLevelRoadScrolledBackToItsStartAndForwardAgainShowsTheLevelsOfEachLap()
    {
        Play.WithSwitch(30, 1, () =>
        {
            Play.Start();
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 90);
            Play.Start(freshPrefs: false);
            NewRoadBgItem road = ((StartNewMenu)ShellManager.Instance.activeMenu).roadBgItem;
            GameObject label = road.roadItem[0].gameObject;
            UICamera.currentCamera = GameCamera.Instance.MainCamera;
            Assert.Equal("73", road.roadItem[24].labelNum.text);

            // Back to the first lap's start, held there, then forward to level 90's part of the road.
            StandIn.Send(label, "OnPress", true);
            StandIn.Send(label, "OnDrag", new Vector2(0, 10000));
            StandIn.RunFrames(30);
            Assert.Equal("25", road.roadItem[24].labelNum.text);
            StandIn.Send(label, "OnDrag", new Vector2(0, -20000));
            StandIn.RunFrames(5);

            Assert.Equal("73", road.roadItem[24].labelNum.text);
            Assert.Equal("85", road.roadItem[36].labelNum.text);
            Assert.Empty(StandIn.Exceptions);
        });
    }
}
