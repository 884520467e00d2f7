/*
 * Keeps the camera on the ResultPos child of the root, facing ResultDir. Both markers must exist,
 * or the constructor throws when reading .gameObject. Each call re-reads their current positions.
 */
using UnityEngine;

public class CameraStateResult : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetResult;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateResult(Transform ts)
	{
		OffsetResult = new GameObject("CameraOffsetResult");
		OffsetResult.transform.parent = ts;
		OffsetPos = ts.Find("ResultPos").gameObject;
		OffsetLookat = ts.Find("ResultDir").gameObject;
		OffsetTransform = OffsetResult.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override Transform GetDesiredCameraTransform()
	{
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}
}
