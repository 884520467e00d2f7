/*
 * Per-item height and stickiness that UIVTable.InsertItem reads when present.
 */
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class UIVTableItem : MonoBehaviour
    {
        public bool StickToTop;
        public bool StickToBottom;
        public float Height = 100f;
    }
}
