/*
 * Shop header with three tab actions. Each one plays the click sound and asks ShellManager to open
 * the role, ball or scene menu. A red dot per tab is refreshed on enter.
 */
using UnityEngine;
using _Scripts;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopHeader : ShellHeader
    {
        public GameObject[] redPoint;

        public void RoleAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopRoleMenu);
        }

        public void BallAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopBallMenu);
        }

        public void SceneAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopSceneMenu);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            RefreshRedPoint();
        }

        /// <summary>
        /// redPoint indices follow the tab order (0 role, 1 ball, 2 scene), so the array needs at
        /// least three entries. Each dot is on only while CsvUtils.CanBuyInventory returns true for
        /// that type.
        /// </summary>
        public override void RefreshRedPoint()
        {
            for (int i = 0; i < 3; i++)
            {
                E_InventoryType type;
                switch (i)
                {
                    case 0:
                        type = E_InventoryType.Role;
                        break;
                    case 1:
                        type = E_InventoryType.Ball;
                        break;
                    default:
                        type = E_InventoryType.Scene;
                        break;
                }
                if(CsvUtils.CanBuyInventory(type))
                {
                    redPoint[i].SetActive(true);
                }
                else
                {
                    redPoint[i].SetActive(false);
                }
            }
        }
    }
}
