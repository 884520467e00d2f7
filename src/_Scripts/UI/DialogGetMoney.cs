/*
 * Shows a floating "+num" money gain that tweens toward the top menu's money display and closes
 * itself after 1.7 seconds, letting the shell resume its money updates.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogGetMoney : UIDialog
    {
        public UILabel labelInfo;

        public void Set(int num)
        {
            labelInfo.text = "+" + num;

            // The tween target comes from TopMenu's money position, so the top menu must be
            // registered in menuMap under TopMenu.
            labelInfo.transform.parent.GetComponent<TweenPosition>().to = (ShellManager.Instance.menuMap[E_MenuType.TopMenu] as TopMenu).GetMoneyLocalPosition();

            // Calls CloseAction by name, which clears stopUpdateMoney on close.
            Invoke("CloseAction", 1.7f);
        }

        public override void CloseAction()
        {
            ShellManager.Instance.stopUpdateMoney = false;
            Close();
        }
    }
}
