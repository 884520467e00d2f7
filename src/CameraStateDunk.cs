/*
 * Plays a scripted dunk camera from four keyframes. Activate picks a lens row by ball position,
 * fills the keyframe arrays from it and from the actor's dunk row, and resets playback. Each
 * frame, GetDesiredCameraTransform advances a clock and interpolates a pose. That pose is an
 * offset along the actor's axes from its head bone, with rotation relative to the actor, and is
 * written into the Pos0/Dir0 children before the returned helper is aimed from one to the other.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;

public class CameraStateDunk : CameraState
{
	private Transform DefaultPos;

	private Transform DefaultLookat;

	private Transform posTs;

	private Transform lookAtTs;

	private Transform OffsetTransform;

	private Transform actorTs;

	private GameObject OffsetDunk;

	private GameObject OffsetPos;

	private GameObject OffsetLookat;

	private Vector3 camOffset;

	private Vector3 camEuler;

	/// <summary>
	/// Keyframe offsets in the actor's local axes, already multiplied by 3 in Activate; index 3
	/// doubles as the final resting pose.
	/// </summary>
	private Vector3[] framePos;

	private Vector3[] frameRot;

	private float[] frameTime;

	private float preTime;

	private Vector3 prePos;

	private Vector3 preRot;

	private float ratio;

	/// <summary>
	/// Make each Time.timeScale change happen once per activation, on the first frame spent in
	/// segment 2 or segment 3.
	/// </summary>
	private bool isLensSpeed1Set;

	private bool isLensSpeed2Set;

	private bool isFirst;

	private bool isEnd;

	private bool isStep;

	private E_TeamType teamType;

	private float currentTime;

	private Transform headTs;

	private int dunkId;

	public CameraStateDunk(Transform ts)
	{
		posTs = ts.Find("Pos0");
		lookAtTs = ts.Find("Dir0");
		OffsetDunk = new GameObject("CameraOffsetDunk");
		OffsetPos = new GameObject("CameraPosDunk");
		OffsetLookat = new GameObject("CameraDirDunk");
		OffsetTransform = OffsetDunk.transform;
		OffsetTransform.parent = ts.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		DefaultPos.parent = ts.transform;
		DefaultLookat.parent = ts.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		framePos = new Vector3[4];
		frameRot = new Vector3[4];
		frameTime = new float[4];
	}

	public override Transform GetDesiredCameraTransform()
	{
		// Time.deltaTime follows Time.timeScale, so segments after a slowdown also take longer in
		// real seconds.
		currentTime += Time.deltaTime;
		if (isFirst)
		{
			isFirst = false;
			camOffset = framePos[0];
			// Converts the local offset to world space; (0, 2, -3) ends up 2 units above and 3
			// behind the head along the actor's facing.
			camOffset = camOffset.x * actorTs.right + camOffset.y * actorTs.up + camOffset.z * actorTs.forward;
			camEuler = frameRot[0];
			posTs.transform.position = camOffset + headTs.transform.position;
			posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(camEuler);
			lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
		}
		else
		{
			preTime = 0f;
			prePos = Vector3.zero;
			preRot = Vector3.zero;
			isStep = false;
			for (int i = 0; i < 4; i++)
			{
				// The bounds are strict, so index 0 never matches because frameTime[0] is 0, and a
				// time exactly on a keyframe leaves the previous pose for that frame. With
				// frameTime {0, 0.5, 1, 1.5} and currentTime 0.75, only i = 2 matches.
				if (currentTime > preTime && currentTime < frameTime[i])
				{
					isStep = true;
					if (i == 2 && !isLensSpeed1Set)
					{
						isLensSpeed1Set = true;
						Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[1];
					}
					if (i == 3 && !isLensSpeed2Set)
					{
						isLensSpeed2Set = true;
						Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[2];
					}
					// (0.75 - 0.5) / (1 - 0.5) = 0.5, halfway from keyframe 1 to keyframe 2 for
					// both position and each Euler angle.
					ratio = (currentTime - preTime) / (frameTime[i] - preTime);
					camOffset = prePos + ratio * (framePos[i] - prePos);
					camOffset = camOffset.x * actorTs.right + camOffset.y * actorTs.up + camOffset.z * actorTs.forward;
					camEuler = preRot + ratio * (frameRot[i] - preRot);
					posTs.transform.position = camOffset + headTs.transform.position;
					posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(camEuler);
					lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
					break;
				}
				preTime = frameTime[i];
				prePos = framePos[i];
				preRot = frameRot[i];
			}
			// Past the last keyframe, snap once to keyframe 3; isEnd stops later rewrites, so the
			// camera then holds that world pose even if the actor moves.
			if (currentTime > preTime && !isEnd && !isStep)
			{
				isEnd = true;
				camOffset = framePos[3];
				camOffset = camOffset.x * actorTs.right + camOffset.y * actorTs.up + camOffset.z * actorTs.forward;
				camEuler = frameRot[3];
				posTs.transform.position = camOffset + headTs.transform.position;
				posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(camEuler);
				lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
			}
		}
		// Copy the pose onto the helpers and aim the returned transform; the same transform object
		// comes back on every call.
		DefaultPos.transform.position = posTs.transform.position;
		DefaultLookat.transform.position = lookAtTs.transform.position;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public override void Activate(Actor actor)
	{
		base.Activate(actor);
		dunkId = actor.dunkId;
		actorTs = actor.transform;
		teamType = actor.teamType;
		headTs = HelpUtil.FindHideChildGameObject(actorTs, "Bip001 Head");
		Vector3 position = Ball.Instance.transform.position;
		// Mirror the ball through the origin in x and z so one lens table serves this team too:
		// (4, 0, -10) is looked up as (-4, 0, 10).
		if (teamType == E_TeamType.Enmey)
		{
			position.z = -position.z;
			position.x = -position.x;
		}
		DunkLens dunkCamera = CsvUtils.GetDunkCamera(position);
		GameCamera.Instance.MainCamera.fieldOfView = dunkCamera.field;
		isFirst = true;
		isEnd = false;
		isLensSpeed1Set = false;
		isLensSpeed2Set = false;
		currentTime = 0f;
		for (int i = 0; i < 4; i++)
		{
			Vector3 value;
			if (i == 0)
			{
				frameTime[i] = 0f;
				value = new Vector3(dunkCamera.frame1Num[0], dunkCamera.frame1Num[1], dunkCamera.frame1Num[2]);
				frameRot[i] = new Vector3(dunkCamera.frame1Num[3], dunkCamera.frame1Num[4], dunkCamera.frame1Num[5]);
			}
			else
			{
				// Frame-group values are frame counts at 30 per second, so 45 becomes 1.5 s; the
				// times must rise with i or segments are skipped.
				frameTime[i] = CsvUtils.GetDunk(dunkId).dunkLensFrameGroup[i] / 30f;
				if (i == 1)
				{
					value = new Vector3(dunkCamera.frame2Num[0], dunkCamera.frame2Num[1], dunkCamera.frame2Num[2]);
					frameRot[i] = new Vector3(dunkCamera.frame2Num[3], dunkCamera.frame2Num[4], dunkCamera.frame2Num[5]);
				}
				else if (i == 2)
				{
					value = new Vector3(dunkCamera.frame3Num[0], dunkCamera.frame3Num[1], dunkCamera.frame3Num[2]);
					frameRot[i] = new Vector3(dunkCamera.frame3Num[3], dunkCamera.frame3Num[4], dunkCamera.frame3Num[5]);
				}
				else
				{
					value = new Vector3(dunkCamera.frame4Num[0], dunkCamera.frame4Num[1], dunkCamera.frame4Num[2]);
					frameRot[i] = new Vector3(dunkCamera.frame4Num[3], dunkCamera.frame4Num[4], dunkCamera.frame4Num[5]);
				}
			}
			value *= 3f;
			framePos[i] = value;
		}
	}

	public override void Deactivate()
	{
		GameCamera.Instance.MainCamera.fieldOfView = 90f;
		base.Deactivate();
	}
}
