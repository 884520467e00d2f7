/*
 * At Start, sets every child renderer's material to render queue 3007, layering models over the
 * interface.
 */
using UnityEngine;

public class ShowModelNew : MonoBehaviour
{
	private void Start()
	{
		this._renderers = base.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in this._renderers)
		{
			renderer.material.renderQueue = this.queueNum;
		}
	}

	private UIWidget m_target;

	private Renderer[] _renderers;

	private int queueNum = 3007;
}
