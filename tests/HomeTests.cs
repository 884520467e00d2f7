/*
 * The jobs of the home screen, shop and settings, each driven from the host's scenes through the
 * handler a tap calls, with frames run between.
 */
using System;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

/// <summary>
/// Its static helpers, ShopItemOf and OpenBallShop, are shared with HomeRulesTests. They assume
/// Play.Start has already built the shell, so that menuMap and headerMap are filled.
/// </summary>
public class HomeTests
{
    /// <summary>The carousel the shop menu made under its Main panel.</summary>
    public static ShopItem ShopItemOf(E_MenuType menu)
    {
        // The true argument includes inactive children, so this also works for a shop menu that is
        // not the active one. The [0] throws if the menu built no ShopItem.
        return ShellManager.Instance.menuMap[menu].mainController.GetComponentsInChildren<ShopItem>(true)[0];
    }

    /// <summary>Names of the active models under the shop/home model root.</summary>
    public static string[] Models()
    {
        Transform root = GameManager.Instance.shopRoot;
        // Only active children count, so models hidden under the root are skipped. Names keep
        // Unity's "(Clone)" suffix, which is why the asserts look for "Role01(Clone)".
        return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    /// <summary>
    /// Opens the shop on its default tab, then switches to the ball tab from the shop header. The
    /// frame runs between the taps let each menu switch settle before the next call.
    /// </summary>
    public static void OpenBallShop()
    {
        Home.ShopAction();
        StandIn.RunFrames(10);
        ((ShopHeader)ShellManager.Instance.headerMap[E_HeaderType.ShopHeader]).BallAction();
        StandIn.RunFrames(10);
    }

    /// <summary>
    /// Reads the shell's menuMap on every access rather than holding a reference, so it always
    /// returns the menu of the current ShellManager.Instance.
    /// </summary>
    static StartMenu Home { get { return (StartMenu)ShellManager.Instance.menuMap[E_MenuType.StartMenu]; } }

    static TopMenu Top { get { return (TopMenu)ShellManager.Instance.menuMap[E_MenuType.TopMenu]; } }

    /// <summary>Leaves the home screen for the shop and comes back with the top bar's back button.</summary>
    static void ReenterHome()
    {
        // The round trip makes the home menu and top bar redraw after prefs are written. Otherwise
        // the asserts would see the values drawn when the home screen was first shown.
        Home.ShopAction();
        StandIn.RunFrames(10);
        Top.BackAction();
        StandIn.RunFrames(20);
    }

    [Fact]
    public void HomeScreenShowsRankFromExpNameFlagRoleShopDotAndTopBar()
    {
        Play.Start();
        // With the rank thresholds 0, 10, 20, Exp 15 lands in rank 2, 5 points into a 10-point
        // step. That gives "5/10" and a fill of 0.5 below.
        LocalDataManager.SetLocalData(LocalDataType.Exp, 15);
        LocalDataManager.SetLocalData(LocalDataType.Money, 150);
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 7);
        LocalDataManager.SetLocalData(LocalDataType.PlayerName, "Kobe");
        LocalDataManager.SetLocalData(LocalDataType.PlayerFlag, 3);
        ReenterHome();

        Assert.Same(Home, ShellManager.Instance.activeMenu);
        Assert.Equal("Bronze", Home.labelName.text);
        Assert.Equal(new[] { "xingxing", "xingxing", "xingxingan" }, Home.star.Take(3).Select(s => s.spriteName));
        Assert.Equal("5/10", Home.labelInfo.text);
        Assert.Equal(0.5f, Home.texExp.fillAmount);
        Assert.Equal("Kobe", Home.labelPlayerName.text);
        Assert.Equal("UI_main_country_3", Home.spriteFlag.spriteName);
        Assert.Contains("Role01(Clone)", Models());
        // Money 150 is above the 100 that CsvUtils.CanBuyInShop requires, which matches the shop
        // dot being on.
        Assert.True(Home.newShopRedPoint.activeSelf);
        Assert.Equal("150", Top.label.text);
        Assert.Equal("7", Top.labelStarNum.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void LevelRoadNumbersLevelsScrollsAndPlaysTheLevelUp()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 3);
        // The flat array is read as pairs, one per finished level: 5,2 becomes "5:2" for level 1,
        // and 6,4 becomes "6:4" for level 2.
        LocalDataManager.SetIntArray(LocalDataType.TaskScore, 5, 2, 6, 4);
        // Relaunching while keeping prefs makes the road build from the level and scores written
        // above.
        Play.Start(freshPrefs: false);
        RoadBgItem road = Home.roadBgItem;
        Assert.Equal("5:2", road.roadItem[1].labelScore.text);
        Assert.Equal("6:4", road.roadItem[2].labelScore.text);
        // On this road the item index equals the level number. The current level 3 shows a white
        // number with the role sprite, and the locked level 4 shows a gray number.
        Assert.Equal("3", road.roadItem[3].labelNumWhite.text);
        Assert.True(road.roadItem[3].spriteRole.gameObject.activeSelf);
        Assert.Equal("4", road.roadItem[4].labelNumGray.text);
        Assert.Equal("UI_main_level_award_changjing2", road.roadItem[5].spriteScene.spriteName);

        // Press and drag are sent by hand rather than through a real NGUI event, so the current
        // camera is set explicitly first.
        UICamera.currentCamera = GameCamera.Instance.MainCamera;
        StandIn.Send(road.gameObject, "OnPress", true);
        StandIn.Send(road.gameObject, "OnDrag", new Vector2(0, -10));
        // While pressed, the pivot follows the drag one to one.
        Assert.Equal(-10f, road.pivot.localPosition.y);
        StandIn.Send(road.gameObject, "OnPress", false);
        StandIn.RunFrames(60);
        // After release the road does not rest at -10; it eases to -210. The precision argument
        // compares it to one decimal place.
        Assert.Equal(-210f, road.pivot.localPosition.y, 1);

        // A won match records the level's score and comes back to the home screen.
        GameManager.Instance.statusManager.StatusTaskScore(7, 3);
        // isEndGame marks this as a return from a match, so reopening StartMenu plays the level-up
        // on the road.
        ShellManager.Instance.isEndGame = true;
        ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        StandIn.RunFrames(3);
        // For the first frames of the level-up the road's collider is off and the effect hidden.
        // After 60 more frames both are back, level 3 shows the new score and level 4 becomes the
        // white current level.
        Assert.False(road.GetComponent<BoxCollider>().enabled);
        Assert.False(road.fxObj.activeSelf);
        StandIn.RunFrames(60);
        Assert.True(road.GetComponent<BoxCollider>().enabled);
        Assert.True(road.fxObj.activeSelf);
        Assert.Equal("7:3", road.roadItem[3].labelScore.text);
        Assert.Equal("4", road.roadItem[4].labelNumWhite.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void CountryPickedInTheDialogIsSavedAndShown()
    {
        Play.Start();
        Home.CountryAction();
        StandIn.RunFrames(10);
        DialogCountry dialog = Play.Dialogs<DialogCountry>().Single();
        // The dialog builds one CountryItem per country, 20 in all.
        Assert.Equal(20, dialog.root.GetComponentsInChildren<CountryItem>().Length);

        // Child index 5 yields flag 5, so the child order here matches the flag ids.
        dialog.root.GetChild(5).GetComponent<CountryItem>().SelectAction();
        dialog.CloseAction();
        StandIn.RunFrames(15);
        Assert.Equal(5, LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0));
        Assert.Equal("UI_main_country_5", Home.spriteFlag.spriteName);
        Assert.Empty(Play.Dialogs<DialogCountry>());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RenameSavesTheNameAndTheNextLaunchShowsIt()
    {
        Play.Start();
        Home.labelPlayerName.text = "Kobe";  // what the name input writes into its label
        // OnChangeName reads the name from the label, so setting the label text stands in for
        // typing.
        Home.OnChangeName();
        Assert.Equal("Kobe", LocalDataManager.GetLocalData(LocalDataType.PlayerName, ""));
        // A relaunch that keeps prefs shows the name was read back from storage, not just left in
        // the label.
        Play.Start(freshPrefs: false);
        Assert.Equal("Kobe", Home.labelPlayerName.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ShopTabsBrowseAndSelectSaveTheChoiceAndHomeShowsIt()
    {
        Play.Start();
        // Owning role 2, ball 3 and court 2 beforehand lets each tab select a second item without
        // buying it.
        LocalDataManager.SetInventoryFlag(E_InventoryType.Role, 2, false);
        LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, 3, false);
        LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, 2, false);
        ShopHeader header = (ShopHeader)ShellManager.Instance.headerMap[E_HeaderType.ShopHeader];
        Home.ShopAction();
        StandIn.RunFrames(10);
        Assert.IsType<ShopRoleMenu>(ShellManager.Instance.activeMenu);
        ShopItem roles = ShopItemOf(E_MenuType.ShopRoleMenu);
        roles.RightAction();
        roles.SelectAction();
        // Selecting marks the item as chosen. Moving left afterwards only browses: GetCurrentIndex
        // is back at 1, but the saved role stays 2, as the assert further down shows.
        Assert.True(roles.newSleccted.activeSelf);
        roles.LeftAction();
        Assert.Equal(1, roles.GetCurrentIndex());

        header.BallAction();
        StandIn.RunFrames(10);
        Assert.IsType<ShopBallMenu>(ShellManager.Instance.activeMenu);
        ShopItem balls = ShopItemOf(E_MenuType.ShopBallMenu);
        balls.RightAction();
        balls.SelectAction();

        header.SceneAction();
        StandIn.RunFrames(10);
        Assert.IsType<ShopSceneMenu>(ShellManager.Instance.activeMenu);
        ShopItem courts = ShopItemOf(E_MenuType.ShopSceneMenu);
        courts.LeftAction();
        courts.RightAction();
        courts.RightAction();
        courts.SelectAction();
        StandIn.RunFrames(10);

        // Selections from all three tabs are saved as soon as they are made, before leaving the
        // shop.
        Assert.Equal(2, LocalDataManager.GetInventoryId(E_InventoryType.Role));
        Assert.Equal(3, LocalDataManager.GetInventoryId(E_InventoryType.Ball));
        Assert.Equal(2, LocalDataManager.GetInventoryId(E_InventoryType.Scene));
        Top.BackAction();
        StandIn.RunFrames(20);
        Assert.Same(Home, ShellManager.Instance.activeMenu);
        // Going back home swaps the displayed model from role 1 to the newly selected role 2.
        Assert.Contains("Role02(Clone)", Models());
        Assert.DoesNotContain("Role01(Clone)", Models());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BuyWithMoneySpendsThePriceAndOwnsTheItem()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.Money, 1000);
        Home.ShopAction();
        StandIn.RunFrames(10);
        ShopItem roles = ShopItemOf(E_MenuType.ShopRoleMenu);
        roles.RightAction();
        // Role 2 is not owned on a fresh launch, so its lock is shown.
        Assert.True(roles.lockObj.activeSelf);

        roles.BuyAction();
        StandIn.RunFrames(3);
        // Role 2 costs 300, so 1000 drops to 700. The lock then hides and the new marker shows.
        Assert.Equal(700, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 2));
        Assert.False(roles.lockObj.activeSelf);
        Assert.True(roles.newObj.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RandomBallForGemsChargesByOwnedCountAndOwnsOneLockedBall()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.Money, 1000);
        OpenBallShop();
        ShopItem balls = ShopItemOf(E_MenuType.ShopBallMenu);
        // With only ball 1 owned, the price is Global.unlockBall[1], which is 100.
        Assert.Equal("100", balls.labelUnlockPriceArry[0].text);

        balls.UnlockAction();
        // Paying 100 leaves 900. The won ball becomes the selected one, and it is never ball 1,
        // which is already owned.
        Assert.Equal(900, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        int won = LocalDataManager.GetInventoryId(E_InventoryType.Ball);
        Assert.NotEqual(1, won);
        // Counts owned balls among ids 1 to 6; exactly one more than the starting ball.
        Assert.Equal(2, Enumerable.Range(1, 6).Count(id => LocalDataManager.IsHaveInventory(E_InventoryType.Ball, id)));
        // The unlock popup appears after a delay, so this polls until it is active, up to the
        // given limit.
        Play.RunUntil(() => ShellManager.Instance.unlock.gameObject.activeSelf, 200);
        Assert.Equal("新篮球", ShellManager.Instance.unlock.labelName.text);
        // The carousel moves to the ball just won.
        Assert.Equal(won, balls.GetCurrentIndex());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void AdInTheShopAddsGemsAndShowsTheGetMoneyDialog()
    {
        Play.Start();
        OpenBallShop();

        ShopItemOf(E_MenuType.ShopBallMenu).AddMoneyAction();
        StandIn.RunFrames(3);
        // Money starts at 0 on fresh prefs, so one ad leaves exactly the 50 it pays.
        Assert.Equal(50, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        Assert.Equal("+50", Play.Dialogs<DialogGetMoney>().Single().labelInfo.text);
        // The reward dialog closes by itself within 70 frames, and the top bar then shows the new
        // total.
        StandIn.RunFrames(70);
        Assert.Empty(Play.Dialogs<DialogGetMoney>());
        Assert.Equal("50", Top.label.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void StatReachingAThresholdUnlocksTheItemMarksItNewAndShowsIt()
    {
        Play.Start();
        // Score 49 is one short of a threshold; the single StatusScore call reaches it, which
        // unlocks role 7.
        LocalDataManager.SetLocalData(LocalDataType.Score, 49);
        GameManager.Instance.statusManager.StatusScore();  // a dunk by the player's side
        StandIn.RunFrames(1);
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 7));
        Assert.True(LocalDataManager.IsNewInventory(E_InventoryType.Role, 7));
        UnlockItem popup = ShellManager.Instance.unlock;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("新角色", popup.labelName.text);
        // texObj is indexed by the inventory type's enum value, so the role picture is the one
        // shown.
        Assert.True(popup.texObj[(int)E_InventoryType.Role].activeSelf);
        StandIn.RunFrames(70);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SettingsSwitchSoundVibrationAndNotifications()
    {
        Play.Start();
        // audioSources and soundIds are parallel arrays, so the background music source is found
        // by Bgm_ui's index.
        AudioSource music = AudioManager.Instance.audioSources[Array.IndexOf(AudioManager.Instance.soundIds, SoundIds.Bgm_ui)];
        Assert.True(music.isPlaying);
        Top.SettingAction();
        StandIn.RunFrames(10);
        DialogSetting setting = Play.Dialogs<DialogSetting>().Single();
        // The finally turns notifications back on even if an assert inside fails, so the setting
        // is not left off after the test.
        try
        {
            setting.UnSoundAction();
            setting.UnVibrateAction();
            setting.UnNotiAction();
            Assert.False(music.isPlaying);
            Assert.False(LocalDataManager.isSound());
            Assert.False(LocalDataManager.isVibrating());
            Assert.False(Platform.IsNotificationOn());
            // The log is cleared so that only this shake is checked; with vibration off it writes
            // no VibrateBig.
            Play.Log.GetStringBuilder().Clear();
            GameCamera.Instance.StartShake(true);
            Assert.DoesNotContain("VibrateBig", Play.Log.ToString());
        }
        finally
        {
            setting.NotiAction();
        }
        setting.SoundAction();
        setting.VibrateAction();
        Assert.True(music.isPlaying);
        Assert.True(LocalDataManager.isSound());
        Assert.True(Platform.IsNotificationOn());
        GameCamera.Instance.StartShake(true);
        // The log was not cleared again, but the earlier shake wrote nothing, so this VibrateBig
        // comes from the shake after vibration was turned back on.
        Assert.Contains("VibrateBig", Play.Log.ToString());
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAtHomeAndReturnsHomeFromTheShop()
    {
        Play.Start();
        // At the home screen, back opens the exit query, the "DialogExit" prefab of DialogQuery.
        Play.PressBack(15);
        DialogQuery exit = Play.Dialogs<DialogQuery>().Single();
        Assert.Equal("DialogExit(Clone)", exit.name);
        exit.YesAction();
        // Yes only records the quit request in StandIn, so the test keeps running and the dialog
        // closes.
        Assert.True(StandIn.QuitRequested);
        StandIn.RunFrames(15);
        Assert.Empty(Play.Dialogs<DialogQuery>());

        Home.ShopAction();
        StandIn.RunFrames(10);
        // From the shop, back returns to the home screen and opens no exit query.
        Play.PressBack(15);
        Assert.Same(Home, ShellManager.Instance.activeMenu);
        Assert.Empty(Play.Dialogs<DialogQuery>());
        Assert.Empty(StandIn.Exceptions);
    }
}
