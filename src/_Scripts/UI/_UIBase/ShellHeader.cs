/*
 * Shows and hides a tabbed header through an optional controller, and switches which tab looks
 * selected. OnEnter calls BringIn and OnExit calls Dismiss on that controller. Init and
 * RefreshRedPoint are empty virtual methods, so they do nothing unless a subclass overrides them.
 */
using UnityEngine;
using _Scripts.UI;

namespace _Scripts.UI._UIBase
{
   public class ShellHeader : MonoBehaviour
    {
        /// <summary>
        /// This may be left unassigned, because OnEnter and OnExit skip the call when it is null.
        /// </summary>
        public ControlStateController mainController;

        public ControlStateController Controller
        {
            get { return mainController; }
        }

        public GameObject[] TabForegrounds;
        public GameObject[] TabInactiveStates;

        public virtual void Init()
        {
            
        }

        public virtual void OnEnter()
        {
            if (mainController != null)
            {
                mainController.BringIn();
            }
        }

        public virtual void RefreshRedPoint()
        {

        }
        
        public virtual void OnExit()
        {
            if (mainController != null)
            {
                mainController.Dismiss();
            }
        }

        /// <summary>
        /// For example, with three tabs and index 1, foreground 1 turns on and foregrounds 0 and 2
        /// turn off. Inactive state 1 turns off and inactive states 0 and 2 turn on. An index that
        /// is out of range turns every foreground off and every inactive state on. Each array is
        /// walked separately, so the two can differ in length.
        /// </summary>
        public virtual void SetActiveTabIndex(int index)
        {
            if (TabForegrounds != null)
            {
                for (int i = 0; i < TabForegrounds.Length; i++)
                {
                    if (index == i)
                    {
                        TabForegrounds[index].SetActive(true);
                    }
                    else
                    {
                        TabForegrounds[i].SetActive(false);
                    }
                }
            }

            if (TabInactiveStates != null)
            {
                for (int i = 0; i < TabInactiveStates.Length; i++)
                {
                    if (index == i)
                    {
                        TabInactiveStates[index].SetActive(false);
                    }
                    else
                    {
                        TabInactiveStates[i].SetActive(true);
                    }
                }
            }
        }
    }
}
