/*
 * Dialog component that puts its object on the BackKeyManager stack when created. On closing it
 * takes the object off the stack again, invokes OnClose and destroys the object. With a
 * ControlStateController found in its children, Close plays the dismiss animation and the teardown
 * waits for OnDismissComplete. Without a controller, or through CloseImmediate, the teardown
 * happens at once.
 */
using UnityEngine;

using System;

namespace _Scripts.UI._UIBase
{
    public class UIDialog : MonoBehaviour
    {
        [System.NonSerialized] public ControlStateController controller;
        public bool force = false;

        public Action OnClose;

        [System.NonSerialized] public bool noBack;

        void Awake()
        {
            // Registration happens in Awake, so the dialog stays on the stack until one of the
            // teardown paths removes it.
            BackKeyManager.Instance.AddToStack(gameObject);
            if (controller == null)
            {
                controller = GetComponentInChildren<ControlStateController>();
                if (controller == null)
                {
                    Debug.Log(transform.parent.name + " dont have ControlStateController");
                }
            }
            // The handler is attached only when a controller exists, and OnDismissFinished
            // detaches it before destroying the object.
            if (controller != null)
                controller.OnDismissComplete += OnDismissFinished;
        }

        public void Close()
        {
            if (controller != null)
            {
                controller.Dismiss();
            }
            else
            {
                BackKeyManager.Instance.RemoveFromStack(gameObject);
                if (OnClose != null)
                    OnClose();
                Destroy(gameObject);
            }
        }

        public void CloseImmediate()
        {
            BackKeyManager.Instance.RemoveFromStack(gameObject);
            if (OnClose != null)
                OnClose();
            Destroy(gameObject);
        }

        private void OnDismissFinished(ControlStateController control)
        {
            // Same order as the immediate paths: off the back-key stack first, then OnClose, then
            // destroy.
            BackKeyManager.Instance.RemoveFromStack(gameObject);
            if (OnClose != null)
                OnClose();
            controller.OnDismissComplete -= OnDismissFinished;
            Destroy(gameObject);
        }

        public static void SetButtonMessageWithParamTarget(GameObject original, GameObject target, object userParam, string functionName)
        {
        }

        protected void SetForwardEventsTarget(GameObject original, GameObject target)
        {
            // Passing true includes inactive children, so hidden forwarders are retargeted too.
            UIForwardEvents[] compts = original.GetComponentsInChildren<UIForwardEvents>(true);
            foreach (var entry in compts)
            {
                entry.target = target;
            }
        }

        public virtual void Show()
        {
            if (controller != null)
            {
                controller.BringIn();
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        public virtual void CloseAction()
        {
            Close();
        }
    }
}
