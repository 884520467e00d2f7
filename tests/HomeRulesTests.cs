/*
 * Rules the home and shop jobs rest on: unlock thresholds per stat, buying and the random ball with
 * too little Money, and the order in which the back key closes dialogs.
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
}
