using UnityEngine;

public class CameraStateTime : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetShop;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateTime(Transform ts)
	{
		OffsetShop = new GameObject("CameraOffsetTime");
		OffsetShop.transform.parent = ts;
		OffsetPos = ts.Find("TimePos").gameObject;
		OffsetLookat = ts.Find("TimeDir").gameObject;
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
