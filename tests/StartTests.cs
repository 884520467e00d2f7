/*
 * Launches the game on empty saved data, checks the first-run setup (starting role, ball and scene
 * owned, equipped and not new; device and tutorial logs; seven menus), then relaunches over the
 * saved data to check it resumes.
 */
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchSetsUpThenSecondRunResumesFromSavedProgress()
    {
        Play.Start();
        Assert.Empty(StandIn.Exceptions);
        foreach (E_InventoryType type in new[] { E_InventoryType.Role, E_InventoryType.Ball, E_InventoryType.Scene })
        {
            Assert.True(LocalDataManager.IsHaveInventory(type, 1) && !LocalDataManager.IsNewInventory(type, 1), type.ToString());
            Assert.Equal(1, LocalDataManager.GetInventoryId(type));
        }
        Assert.Contains("FNew_Device", Play.Log.ToString());
        Assert.Contains("Track Tutorial", Play.Log.ToString());
        Assert.Equal(7, ShellManager.Instance.menuMap.Count);
        Assert.IsType<StartMenu>(ShellManager.Instance.activeMenu);

        // Saving and reloading prefs before Start with freshPrefs false keeps the first run's
        // data, so the new-device event must not repeat.
        PlayerPrefs.Save();
        StandIn.ReloadPlayerPrefs();
        Play.Start(freshPrefs: false);
        Assert.Empty(StandIn.Exceptions);
        Assert.DoesNotContain("FNew_Device", Play.Log.ToString());
        Assert.Equal(1, LocalDataManager.GetInventoryId(E_InventoryType.Role));
    }
}
