/*
 * Fixes the camera on the ShopPos marker, aimed at ShopDir, re-reading both each frame. Activate
 * also sets the main camera to a 90 degree field of view with clip planes at 3 and 3200,
 * overriding whatever lens the previous state left.
 */
using UnityEngine;

public class CameraStateShop : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetShop;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateShop(Transform ts)
	{
		OffsetShop = new GameObject("CameraOffsetShop");
		OffsetShop.transform.parent = ts;
		OffsetPos = ts.Find("ShopPos").gameObject;
		OffsetLookat = ts.Find("ShopDir").gameObject;
		OffsetTransform = OffsetShop.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		GameCamera.Instance.MainCamera.fieldOfView = 90f;
		GameCamera.Instance.MainCamera.nearClipPlane = 3f;
		GameCamera.Instance.MainCamera.farClipPlane = 3200f;
	}

	public override Transform GetDesiredCameraTransform()
	{
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}
}
