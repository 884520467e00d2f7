using UnityEngine;

namespace _Scripts.FSM
{
    public enum StateID
    {
        // Returned by FSMState.GetStateID to keep the current state and send no direction this
        // frame; no state object has this id.
        None = -1,
        Idle,
        AttackDodge,
        AttackShot,
        DefendHolder,
        DefendShot,
        AttackOrbit,
        ToBall,
        AttackBumpNearest,
        GoAndDodge,
        AttackPatrol,
    }
}
