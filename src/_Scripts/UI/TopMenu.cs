/*
 * Shows the saved money and league experience in the top bar, re-reading both every half second
 * unless ShellManager.stopUpdateMoney is set. Its back and settings buttons hand off to
 * ShellManager. On entry it shows settings on the start menu and back on every other menu.
 */
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class TopMenu : ShellMenu
    {
        public UILabel label;
        public UILabel labelStarNum;
        public GameObject back;
        public GameObject settting;
        public Transform money;
        private float time;

        /// <summary>
        /// Adds the money widget's local position to its parent's, giving a position relative to
        /// the grandparent; rotation and scale of the parent are not applied.
        /// </summary>
        public Vector3 GetMoneyLocalPosition()
        {
            return money.localPosition + money.transform.parent.localPosition;
        }

        private void Start()
        {
            label.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
            SetStarNum();
        }

        public void BackAction()
        {
            ShellManager.Instance.BackPressed();
        }

        public void PurchaseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
        }

        public void SettingAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            ShellManager.Instance.ShowDialogSetting();
        }


        /// <summary>
        /// Polls instead of reacting to changes. Example: with 60 fps, about 31 frames pass before
        /// time exceeds 0.5 and the labels refresh. While stopUpdateMoney is set, the timer does
        /// not advance.
        /// </summary>
        private void Update()
        {
            if (!ShellManager.Instance.stopUpdateMoney)
            {
                time += Time.deltaTime;
                if (time > 0.5f)
                {
                    time = 0;
                    label.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
                    SetStarNum();
                }
            }
        }

        private void SetStarNum()
        {
            // The star count shown is the saved LeagueExp value.
            labelStarNum.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Reads ShellManager.activeMenu at entry time, so it reflects whichever menu is
            // recorded then. Only StartMenu counts as the home screen here.
            if (ShellManager.Instance.activeMenu is StartMenu)
            {
                back.SetActive(false);
                settting.SetActive(true);
            }
            else
            {
                back.SetActive(true);
                settting.SetActive(false);
            }
        }
    }
}
