/*
 * Rounds width and height to whole numbers and writes them to a UIWidget, if there is one, in
 * every LateUpdate and once on enable, in the editor too.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to any object will make it possible to animate its width and height.
/// </summary>

[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;

	UIWidget mWidget;

	void OnEnable ()
	{
		mWidget = GetComponent<UIWidget>();
		LateUpdate();
	}

	void LateUpdate ()
	{
		if (mWidget != null)
		{
			mWidget.width = Mathf.RoundToInt(width);
			mWidget.height = Mathf.RoundToInt(height);
		}
	}
}
