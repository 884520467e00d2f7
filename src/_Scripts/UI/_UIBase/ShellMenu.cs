/*
 * Base component for menu panels. It holds header and sub-header settings that other code reads.
 * OnEnter and OnExit play the panel's mainController bring-in or dismiss, animated or immediate
 * when dontSlide is set. The remaining virtual hooks do nothing here and are for subclasses to
 * override.
 */
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class ShellMenu : MonoBehaviour
    {
        public E_HeaderType headerType;
        [System.NonSerialized] public ShellHeader header;
        public int headerIndex = 0;
        /// <summary>
        /// 想不用 slide 播放动画，那么 open close 的时候用这个变量
        /// </summary>
        public bool dontSlide = false;
        /// <summary>
        /// Main 上的 Controller
        /// </summary>
        public ControlStateController mainController; // 有的面板没有 mainController
        public E_HeaderType subHeaderType;
        [System.NonSerialized] public ShellHeader subHeader;
        public int subHeaderIndex = 0;

        public ControlStateController Controller
        {
            // Returns mainController as is, so it is null for panels that have none.
            get { return mainController; }
        }

        public int State { get; set; }

        public virtual void Init()
        {

        }

        public virtual bool OnBack()
        {
            // Always false here; subclasses override it.
            return false;
        }

        public virtual void OnEnter()
        {
            // Without a mainController, entering or exiting has no visible effect from this class.
            if (mainController != null)
            {
                // dontSlide switches to the immediate call and returns early, so the animated
                // BringIn never also runs.
                if (dontSlide)
                {
                    mainController.BringInImmediate();
                    return;
                }
                mainController.BringIn();
            }
        }

        public virtual void OnExit()
        {
            if (mainController != null)
            {
                if (dontSlide)
                {
                    mainController.DismissImmediate();
                    return;
                }
                mainController.Dismiss();
            }
        }

        public virtual void Refresh()
        {

        }

        public virtual void SetupMiscVariables()
        {

        }


        /// <summary>
        /// 当有小红点需要显示时, 重写父对象本方法来通知UI更新
        /// Tip : 逻辑和UI应该分离, 不应该在父对象中直接返回小红点显示结果 
        /// </summary>
        public virtual bool IsShowRedPoint(int index = 0)
        {
            return false;
        }
    }
}
