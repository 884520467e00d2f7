/*
 * Drives a newer start screen without a role model. On entry it hides all backgrounds, initialises
 * the road item and the shop red point, and schedules league setup; it also readies the camera on
 * re-entry and reports an OpenPage event. On exit it restores the saved scene background.
 * StartAction prepares a timed match the same way as the older start menu. ShowGame adds a
 * tutorial analytics step before switching to the game menu.
 */
using System.Collections.Generic;
using _Scripts.UI._UIBase;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class StartNewMenu : ShellMenu
    {
        public NewRoadBgItem roadBgItem;
        public GameObject newShopRedPoint;
        private bool isInit;

        public void InitLeague()
        {
            GameManager.Instance.fakeRankManager.InitLeague();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Backgrounds stay hidden while this menu is active; OnExit shows the saved scene
            // again.
            BgManager.Instance.HideAll();
            roadBgItem.Init();

            if (HaveNewInventory())
            {
                newShopRedPoint.SetActive(true);
            }
            else
            {
                newShopRedPoint.SetActive(false);
            }

            // Invoke finds InitLeague by its string name, so renaming the method stops the delayed
            // call.
            Invoke("InitLeague", 0.1f);
            GameManager.Instance.State = GameManager.E_State.UI;

            // The first entry leaves the camera alone. Every later entry snaps it to the ready
            // view and clears the end-game flag if it was set.
            if (!isInit)
            {
                isInit = true;
            }
            else
            {
                GameCamera.Instance.CameraBehaviour.SwitchReadyNow();
                if (ShellManager.Instance.isEndGame)
                {
                    ShellManager.Instance.isEndGame = false;
                }
            }

            if (!GameManager.isFirst)
            {
                Platform.ShowAdsBanner();
            }

            // Reports an OpenPage event with page id 1 through ThinkingAnalyticsAPI on every
            // entry.
            Dictionary<string, object> properties = new Dictionary<string, object>()
            {
                { "id", 1 }
            };

            ThinkingAnalyticsAPI.Track("OpenPage", properties);
        }

        public override void OnExit()
        {
            base.OnExit();
            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
        }

        /// <summary>
        /// Both branches set the same player and enemy skins. The Tutor branch also sets isStop and
        /// reaches ShowGame through a black transition; the other calls it directly.
        /// </summary>
        public void StartAction()
        {
            GameManager.Instance.modeManager.InitTimeMode(-1);
            if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {
                GameManager.Instance.isStop = true;
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();

                ShellManager.Instance.PlayBlack(ShowGame, 1);
            }
            else
            {
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();

                ShowGame();
            }

            Debug.Log("开始游戏");
        }

        private void ShowGame()
        {
            // PlayerPrefs returns 1 when "isFirst2" has never been written, and nothing here
            // writes it, so the step is reported on each start until other code changes that key.
            if (PlayerPrefs.GetInt("isFirst2", 1) == 1)
            {
                Dictionary<string, object> properties = new Dictionary<string, object>()
                {
                    { "tutorial_step", 2 }
                };

                ThinkingAnalyticsAPI.Track("Tutorial", properties);
            }

            ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
        }

        public void ShopAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "shop");
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.SetActiveMenu(E_MenuType.ShopRoleMenu);
        }

        public void RankAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "rank");
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);

            ShellManager.Instance.ShowDialogRankLeague();
        }

        /// <summary>
        /// Mirrors CsvUtils.CanBuyInShop; drives the shop red point.
        /// </summary>
        public bool HaveNewInventory()
        {
            if (CsvDataUtil.CsvUtils.CanBuyInShop())
            {
                return true;
            }

            return false;
        }
    }
}
