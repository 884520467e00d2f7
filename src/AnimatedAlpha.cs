/*
 * Copies alpha onto any UIWidget and UIPanel on this object in every LateUpdate and once on
 * enable, in the editor too, so animations can drive it.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to any object will make its Widget or Panel component's alpha animatable.
/// </summary>

[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
	[Range(0f, 1f)] public float alpha = 1f;

	UIWidget mWidget;

	UIPanel mPanel;

	void OnEnable ()
	{
		mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
		LateUpdate();
	}

	void LateUpdate ()
	{
		if (mWidget != null) mWidget.alpha = alpha;
		if (mPanel != null) mPanel.alpha = alpha;
	}
}
