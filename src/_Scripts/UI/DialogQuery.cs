/*
 * Yes/no confirmation dialog. The query type set through Set decides what Yes does after the
 * optional callback: quit the application for Exit, or record and open the rating for Rate.
 */
using UnityEngine;
using System;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogQuery : UIDialog
    {
        System.Action yesAction;

        E_QuertyType type;

        public void Set(E_QuertyType type, System.Action action)
        {
            yesAction = action;
            
            this.type = type;
        }

        /// <summary>
        /// Leaves yesAction as it was, so a callback from an earlier Set on this instance still
        /// runs.
        /// </summary>
        public void Set(E_QuertyType type)
        {
            this.type = type;
        }

        public void Set()
        {
        }

        /// <summary>
        /// The dialog closes first, then the callback runs, then the type-specific action.
        /// </summary>
        public void YesAction()
        {
            CloseAction();
          
            if(yesAction != null)
            {
                yesAction();
            }
            if (type == E_QuertyType.Exit)
            {
                Application.Quit();
            }
            else if (type == E_QuertyType.Rate)
            {
                LocalDataManager.SetLocalData(LocalDataType.Rate, true);
                Platform.Rating();
            }
        }

        public void NoAction()
        {
            CloseAction();
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            base.CloseAction();
        }

    }
}
