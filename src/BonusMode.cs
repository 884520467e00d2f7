/*
 * Game mode that never ends, treats every team as winner, reports level 1 and does nothing on
 * init, dunk end or game end.
 */
using UnityEngine;

public class BonusMode : GameMode
{
	public override void EndDunk(Actor actor)
	{
	}

	public override bool IsOver()
	{
		return false;
	}

	public override bool IsWinner(E_TeamType team)
	{
		return true;
	}

	public override void EndGame()
	{
	}

	public override void Init()
	{
	}

	public override int GetLevel()
	{
		return 1;
	}
}
