/*
 * Holds the camera on the TimePos marker under the root, facing TimeDir. It changes no lens
 * settings, so the camera keeps whatever the previous state set.
 */
using UnityEngine;

public class CameraStateTime : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetTime;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateTime(Transform ts)
	{
		OffsetTime = new GameObject("CameraOffsetTime");
		OffsetTime.transform.parent = ts;
		OffsetPos = ts.Find("TimePos").gameObject;
		OffsetLookat = ts.Find("TimeDir").gameObject;
		OffsetTransform = OffsetTime.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override Transform GetDesiredCameraTransform()
	{
		// Recomputed on each call, so moved markers take effect at once.
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}
}
