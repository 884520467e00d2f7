/*
 * Turns a shot path index and time into a position: two curves give forward and sideways offsets
 * from the start, scaled by 3.
 */
using UnityEngine;

public class ShotAnimationPos : MonoBehaviour
{
	public void Init(Vector3 _stPos, Vector3 _forward, Vector3 _right)
	{
		this.stPos = _stPos;
		this.forward = _forward;
		this.right = _right;
	}

	public Vector3 GetShotPos(int pathIndex, float currentTime)
	{
		// Curve values 1 and 0.5 give 3 units along forward and 1.5 along right.
		this.pos = this.stPos + this.ArryZ[pathIndex].Evaluate(currentTime) * this.forward * this.scale + this.ArryX[pathIndex].Evaluate(currentTime) * this.right * this.scale;
		return this.pos;
	}

	private void Awake()
	{
		ShotAnimationPos.Instance = this;
	}

	public AnimationCurve[] ArryX;

	public AnimationCurve[] ArryZ;

	public static ShotAnimationPos Instance;

	private float scale = 3f;

	private Vector3 stPos;

	private Vector3 forward;

	private Vector3 right;

	private Vector3 pos;
}
