/*
 * Follows the ReadyPos and ReadyDir children of the camera root. Each call copies their world
 * positions onto two helpers created in the constructor, then places the returned helper on the
 * first and turns it toward the second. Nothing here moves the markers, so the view changes only
 * when other code moves them.
 */
using UnityEngine;

public class CameraStateReady : CameraState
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

	public CameraStateReady(Transform ts)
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
		// The same helper transform is returned on every call.
		return OffsetTransform;
	}
}
