/*
 * Sets the UIRoot's manualHeight on wake, using the same aspect rule as UIContainer. It works from
 * this component's ManualWidth and ManualHeight, which start from UIContainer's static values but
 * are serialized per instance.
 */
using System;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class UIRootExtend : MonoBehaviour
    {
        public int ManualWidth = UIContainer.ManualWidth;
        public int ManualHeight = UIContainer.ManualHeight;
        private UIRoot _UIRoot;

        private void Awake()
        {
            _UIRoot = GetComponent<UIRoot>();
            // Without a UIRoot nothing changes.
            if (_UIRoot != null)
            {
                if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(ManualHeight) / ManualWidth)
                {
                    _UIRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(ManualWidth) / Screen.width * Screen.height);
                }
                else
                {
                    _UIRoot.manualHeight = ManualHeight;
                }
            }
        }
    }
}
