/*
 * Follows the ReadyPos and ReadyDir markers like the plain ready state, but with its own lens
 * while active. Activate sets a 60 degree field of view with clip planes at 5 and 100.
 */
using UnityEngine;

public class CameraStateReadyNew : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform posTs;

	private Transform lookAtTs;

	private Transform OffsetTransform;

	private Transform actorTs;

	private GameObject OffsetReady;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateReadyNew(Transform ts)
	{
		posTs = ts.Find("ReadyPos");
		lookAtTs = ts.Find("ReadyDir");
		OffsetReady = new GameObject("CameraOffsetReady");
		OffsetPos = new GameObject("CameraPosReady");
		OffsetLookat = new GameObject("CameraDirReady");
		OffsetTransform = OffsetReady.transform;
		OffsetTransform.parent = ts.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		DefaultPos.parent = ts.transform;
		DefaultLookat.parent = ts.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override Transform GetDesiredCameraTransform()
	{
		// Markers are re-read every frame, so other code can move ReadyPos or ReadyDir while this
		// state is active.
		DefaultPos.transform.position = posTs.transform.position;
		DefaultLookat.transform.position = lookAtTs.transform.position;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		GameCamera.Instance.MainCamera.fieldOfView = 60f;
		GameCamera.Instance.MainCamera.nearClipPlane = 5f;
		GameCamera.Instance.MainCamera.farClipPlane = 100f;
	}

	public override void Deactivate()
	{
		base.Deactivate();
		// When the camera behaviour reports isSp, the 60 degree lens is left unchanged. Otherwise
		// it goes back to 90 degrees with clip planes at 3 and 3200.
		if (!GameCamera.Instance.CameraBehaviour.isSp)
		{
			GameCamera.Instance.MainCamera.fieldOfView = 90f;
			GameCamera.Instance.MainCamera.nearClipPlane = 3f;
			GameCamera.Instance.MainCamera.farClipPlane = 3200f;
		}
	}
}
