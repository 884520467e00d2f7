/*
 * Pushes color onto the required UIWidget in every LateUpdate and once on enable, in the editor
 * too, so animations can drive it.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to any object will make its Widget component's color animatable.
/// </summary>

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;

	UIWidget mWidget;

	void OnEnable ()
	{
		mWidget = GetComponent<UIWidget>();
		LateUpdate();
	}

	void LateUpdate ()
	{
		mWidget.color = color;
	}
}
