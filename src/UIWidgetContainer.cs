/*
 * Empty NGUI component with no behaviour of its own, added through the component menu.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour
{
}
