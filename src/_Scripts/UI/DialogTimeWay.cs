/*
 * Shows progress through the four quarters of a timed match. Set marks each quarter's logo and
 * player as finished, current or upcoming from the mode manager's quarter index, and fills the
 * line leading into the current quarter. Closing goes through a black transition to FinalClose,
 * which shows the actors again, runs the stored action and closes the dialog.
 */
namespace _Scripts.UI
{
    using _UIBase;
    using System;
    using System.Collections;
    using UnityEngine;

    public class DialogTimeWay : UIDialog
    {
        public TimePlayer[] player;
        public TimeLogo[] logo;
        public UISprite[] line;
        private Action _action;
        private bool isClose;

        /// <summary>
        /// Fills the chosen line over about one second of real frame time.
        /// </summary>
        private IEnumerator AddLineAnim(int num)
        {
            float time = 0f;
            while (time < 1f)
            {
                time += Time.deltaTime;
                this.line[num].fillAmount = time;
                yield return null;
            }
        }

        private void FinalClose()
        {
            // Time scale is set near zero before the stored action runs.
            Time.timeScale = 0.0001f;
            GameManager.Instance.ShowAllActor();
            if (this._action != null)
            {
                this._action();
            }
            this.Close();
        }

        public void Set(Action action)
        {
            this._action = action;
            int timeModeQuarter = GameManager.Instance.modeManager.GetTimeModeQuarter();
            GameManager.Instance.HideAllActor();
            for (int i = 0; i < 4; i++)
            {
                if (i < timeModeQuarter)
                {
                    this.logo[i].Set(i, 0);
                    this.player[i].Set(i, false, false);
                }
                else if (i == timeModeQuarter)
                {
                    this.logo[i].Set(i, 1);
                    this.player[i].Set(i, false, true);
                }
                else
                {
                    this.logo[i].Set(i, 2);
                    this.player[i].Set(i, true, false);
                }
            }
            for (int j = 0; j < 3; j++)
            {
                if (j < (timeModeQuarter - 1))
                {
                    this.line[j].fillAmount = 1f;
                }
                else
                {
                    this.line[j].fillAmount = 0f;
                }
            }
            base.StartCoroutine(this.AddLineAnim(timeModeQuarter - 1));
        }

        public override void CloseAction()
        {
            // The flag keeps repeated close requests from starting a second transition.
            if (!this.isClose)
            {
                this.isClose = true;
                Platform.HideAdsBanner();
                if (Platform.ShowAdsInterstitialCustom())
                {
                    ShellManager.Instance.PlayBlackDelay(this.FinalClose, 1);
                }
                else
                {
                    ShellManager.Instance.PlayBlack(this.FinalClose, 1);
                }
            }
        }
    }
}
