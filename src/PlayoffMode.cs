/*
 * A mode state that never ends, ignores dunk and game-end hooks, treats every team as a winner and
 * reports level 1.
 */
#region

using UnityEngine;

#endregion

public class PlayoffMode : ModeState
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
