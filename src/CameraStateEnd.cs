/*
 * Holds the camera at the EndPos child of the given root, aimed at EndDir. The constructor adds
 * one helper under that root, and each call re-reads both markers, so moving them moves the
 * camera.
 */
using UnityEngine;

public class CameraStateEnd : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform OffsetTransform;

	private GameObject OffsetEnd;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	public CameraStateEnd(Transform ts)
	{
		OffsetEnd = new GameObject("CameraOffsetEnd");
		OffsetEnd.transform.parent = ts;
		OffsetPos = ts.Find("EndPos").gameObject;
		OffsetLookat = ts.Find("EndDir").gameObject;
		OffsetTransform = OffsetEnd.transform;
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
