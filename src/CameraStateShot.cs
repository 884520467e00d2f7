/*
 * Third-person camera that trails the actor passed to Activate. The 3RDPos child's world position
 * is used as an offset added to the actor's position. The camera aims halfway between the actor
 * and a fixed point at height 50 over HelpUtil.defPlayerPos.
 */
using UnityEngine;

public class CameraStateShot : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform posTs;

	private Transform lookAtTs;

	private Transform OffsetTransform;

	private Transform actorTs;

	private GameObject Offset3RD;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	private Vector3 lookPos;

	public CameraStateShot(Transform ts)
	{
		posTs = ts.Find("3RDPos");
		lookAtTs = ts.Find("3RDDir");
		Offset3RD = new GameObject("CameraOffset3rd");
		OffsetPos = new GameObject("CameraPos3rd");
		OffsetLookat = new GameObject("CameraDir3rd");
		OffsetTransform = Offset3RD.transform;
		OffsetTransform.parent = ts.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		DefaultPos.parent = ts.transform;
		DefaultLookat.parent = ts.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		lookPos = HelpUtil.defPlayerPos;
		lookPos.y = 50f;
	}

	public override Transform GetDesiredCameraTransform()
	{
		DefaultPos.transform.position = actorTs.transform.position + posTs.transform.position;
		// An actor at (0, 0, 0) and a lookPos of (0, 50, 40) aim the camera at (0, 25, 20).
		DefaultLookat.transform.position = (actorTs.transform.position + lookPos) / 2f;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		// GetDesiredCameraTransform dereferences actorTs, so it must not run before the first
		// Activate. The lens is reset to 90 degrees with clip planes at 3 and 3200.
		actorTs = actor.transform;
		GameCamera.Instance.MainCamera.fieldOfView = 90f;
		GameCamera.Instance.MainCamera.nearClipPlane = 3f;
		GameCamera.Instance.MainCamera.farClipPlane = 3200f;
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}
}
