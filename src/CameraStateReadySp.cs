/*
 * Places the ReadyPos and ReadyDir markers once on activation around GameCamera.nowPoint. On each
 * later frame it follows them, copying their positions onto helpers and aiming the returned
 * transform.
 */
using UnityEngine;

public class CameraStateReadySp : CameraState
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

	public CameraStateReadySp(Transform ts)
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
		DefaultPos.transform.position = posTs.transform.position;
		DefaultLookat.transform.position = lookAtTs.transform.position;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		// The camera sits 14 units above and 10 toward negative z from nowPoint and looks at it.
		// For nowPoint (0, 0, 20), that is (0, 14, 10) aimed at (0, 0, 20). These writes move the
		// marker transforms themselves, so the placement remains after deactivation.
		posTs.transform.position = GameCamera.Instance.nowPoint + Vector3.up * 14f - Vector3.forward * 10f;
		lookAtTs.transform.position = GameCamera.Instance.nowPoint;
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}
}
