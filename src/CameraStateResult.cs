using UnityEngine;

public class CameraStateResult : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetShop;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateResult(Transform ts)
	{
		OffsetShop = new GameObject("CameraOffsetResult");
		OffsetShop.transform.parent = ts;
		OffsetPos = ts.Find("ResultPos").gameObject;
		OffsetLookat = ts.Find("ResultDir").gameObject;
		OffsetTransform = OffsetShop.transform;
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
