/*
 * Sizes a UIWidget on this object, adding one if absent, to the 720x1280 design area fitted to the
 * screen's aspect. Width stays 720 on taller screens and height stays 1280 on wider ones.
 */
using System;
using UnityEngine;


namespace _Scripts.UI._UIBase
{
    public class UIContainer : MonoBehaviour
    {
        public static int ManualWidth = 720;
        public static int ManualHeight = 1280;

        UIWidget widget;

        void Awake()
        {
            widget = GetComponent<UIWidget>();
            if (widget == null)
                widget = gameObject.AddComponent<UIWidget>();

            // Example: a 1080x2400 screen is taller than 1280/720, so height becomes
            // round(720/1080*2400) = 1600 and width round(1600*1080/2400) = 720; a 1536x2048
            // screen keeps 1280 high and gets 960 wide.
            int adjustedHeight = Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(ManualHeight) / ManualWidth ? Mathf.RoundToInt(Convert.ToSingle(ManualWidth) / Screen.width * Screen.height) : ManualHeight;
            int adjustedWidth = Mathf.RoundToInt(adjustedHeight * Screen.width / (float)Screen.height);

            widget.width = adjustedWidth;
            widget.height = adjustedHeight;
        }
    }
}
