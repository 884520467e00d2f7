/*
 * Holds one collision's move state, position, velocity, and attack and ball-held flags.
 */
using UnityEngine;

public class BumpBuffer
{
	public E_MoveType state;
	public Vector3 pos;
	public BumpVelocity vel;
	public bool isAttack = false;
	public bool isHaveBall = false;
}
