using UnityEngine;

namespace _Scripts.FSM
{
    public enum StateID
    {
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
