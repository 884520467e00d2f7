/*
 * Turns the shop camera in place by rotating the ShopPos marker. While the camera behaviour
 * reports neither isShowModel nor isPressInScene, it spins 10 degrees per second about y, and
 * onDrag turns it from input instead. After each turn, ShopDir is moved one unit along the new
 * forward, so the returned helper faces where ShopPos points.
 */
using UnityEngine;

public class CameraStateShopScene : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetShop;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	private Vector3 rot;

	private float speed = 10f;

	private float dragSpeedX = 10f;

	private float dragSpeedY = 5f;

	private float limitX = 15f;

	public CameraStateShopScene(Transform ts)
	{
		OffsetShop = new GameObject("CameraOffsetShopScene");
		OffsetShop.transform.parent = ts;
		OffsetPos = ts.Find("ShopPos").gameObject;
		OffsetLookat = ts.Find("ShopDir").gameObject;
		OffsetTransform = OffsetShop.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override Transform GetDesiredCameraTransform()
	{
		if (!(GameCamera.Instance.CameraBehaviour.isShowModel || GameCamera.Instance.CameraBehaviour.isPressInScene))
		{
			rot = DefaultPos.eulerAngles;
			rot.y += Time.deltaTime * speed;
			DefaultPos.eulerAngles = rot;
			DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
		}
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public void onDrag(Vector2 delta)
	{
		if (!GameCamera.Instance.CameraBehaviour.isShowModel)
		{
			rot = DefaultPos.eulerAngles;
			// Drag deltas are scaled by frame time, 10 for yaw and 5 for pitch; dragging upward
			// lowers the pitch angle.
			rot.y += Time.deltaTime * delta.x * dragSpeedX;
			rot.x -= Time.deltaTime * delta.y * dragSpeedY;
			// eulerAngles reports pitch in 0 to 360, so 355 becomes -5 here and is then clamped to
			// ±15. Readings below 270 count as positive pitch and are capped at 15.
			if (rot.x >= 270f)
			{
				rot.x -= 360f;
			}
			if (rot.x > limitX)
			{
				rot.x = limitX;
			}
			if (rot.x < -limitX)
			{
				rot.x = -limitX;
			}
			DefaultPos.eulerAngles = rot;
			DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
		}
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		LocalDataManager.GetInventoryId(E_InventoryType.Role);
		// Every activation restarts from (0, 13, 25) facing 180 degrees about y, discarding
		// earlier spin or drag.
		DefaultPos.position = new Vector3(0f, 13f, 25f);
		DefaultPos.eulerAngles = new Vector3(0f, 180f, 0f);
		DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
	}
}
