/*
 * Shows the between-rounds score with the mode timer. It keeps only the win or the loss
 * background, based on the last winning team. Closing runs a black transition and then the stored
 * action. The back button asks for confirmation before ending the game and returning to the start
 * menu.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using ThinkingAnalytics;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogScoreInGame:UIDialog
    {
        private System.Action _action;

        public UILabel labelScore0;
        public UILabel labelScore1;
        public UILabel labelTime;

        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public GameObject backObj;

        public GameObject scBg;
        public GameObject lossBg;
        
        private bool isClose;
        private bool isReturn;

        /// <summary>
        /// Called once on open; action is the continuation run after the close transition.
        /// </summary>
        public void Set(System.Action action, int score0, int score1)
        {
            Platform.ShowAdsBanner();
            noBack = true;
            
            _action = action;
            ShellManager.Instance.HideGameMenu();
            Ball.Instance.ResetResult();

            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            var player = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer);
            var enemy = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy);
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + player.resource.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemy.resource.Replace("BM_", string.Empty);
            
            labelTime.text = GameManager.Instance.modeManager.GetTime();
            backObj.SetActive(true);

            // Both backgrounds start enabled, so one of them is turned off: the loss background
            // when the player's team won last, the success background otherwise.
            if (GameManager.Instance.lastWinTeamType == E_TeamType.Player)
            {
                lossBg.SetActive(false);
            }
            else
            {
                scBg.SetActive(false);
            }
        }

        public override void CloseAction()
        {
            // isClose makes repeated close presses start only one transition.
            if (!isClose)
            {
                isClose = true;
                ShellManager.Instance.PlayBlack(FinalClose);
            }
        }
        
        private void FinalClose()
        {
            _action?.Invoke();
            Close();
        }

        /// <summary>
        /// Ending the game is deferred to the quit dialog, which calls Back only if confirmed.
        /// </summary>
        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.ShowDialogQuitGame(Back);
        }

        /// <summary>
        /// Hides the actors and stops the game music, then fades to black before FinalBack clears
        /// isFive, closes the dialog, sets isEndGame and opens the start menu.
        /// </summary>
        private void Back()
        {
            isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            ShellManager.Instance.PlayBlack(FinalBack, 0);
        }

        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }
    }
}
