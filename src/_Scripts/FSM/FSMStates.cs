/*
 * The AI states, one per StateID. Each takes the state for the ball situation from FSMState and
 * steers by its name: Idle stands, ToBall and DefendHolder run at the ball or its carrier,
 * DefendShot blocks the way to the basket, AttackShot and GoAndDodge run for the actor's dunk
 * spot, AttackBumpNearest charges the nearest opponent, AttackDodge flees opponents, and
 * AttackOrbit and AttackPatrol move around the ball. Targets and offsets are re-picked on Enter
 * and, where the state has a RoleActionAttri re-decision time, each time it elapses.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    /// <summary>
    /// Stands: while the situation asks for Idle it keeps the state and sends no direction, so an
    /// actor that has not been sent a speed stays still. On the frame it is switched to, it sends
    /// the actor's own facing.
    /// </summary>
    public class IdleState : FSMState
    {
        public IdleState(Actor actor) : base(actor)
        {
        }

        public override StateID GetStateID(E_TeamType actorTeam, E_TeamType ballTeam, bool isBallCatcher, int[] aiGroup)
        {
            StateID id = base.GetStateID(actorTeam, ballTeam, isBallCatcher, aiGroup);
            return id == StateID.Idle ? StateID.None : id;
        }

        public override Vector2 GetDirection()
        {
            return Facing();
        }
    }

    /// <summary>
    /// Runs to the loose ball, aiming at a point m_BallOffMin..Max off it that is re-picked every
    /// m_ToBallRetime. The offset is used only while the actor is farther than twice its length
    /// from the ball, so the heading stays within 30 degrees of the ball.
    /// </summary>
    public class ToBallState : FSMState
    {
        private Vector3 offset;

        public ToBallState(Actor actor) : base(actor)
        {
        }

        public override Vector2 GetDirection()
        {
            if (Retime(ref nextPick, Attri.m_ToBallRetime))
            {
                offset = RandomOffset(Attri.m_BallOffMin, Attri.m_BallOffMax);
            }

            Vector3 ball = BallPos();
            if (actor.SqrDisTarget(ball) > 4 * offset.sqrMagnitude)
            {
                ball += offset;
            }

            return OrFacing(FSMUtils.ActorMoveTowardsTarget(actor, ball));
        }
    }

    /// <summary>
    /// Chases the ball carrier, aiming ahead of it along its facing by half the distance between
    /// them to cut it off (at most 30 degrees off the carrier).
    /// </summary>
    public class DefendHolderState : FSMState
    {
        public DefendHolderState(Actor actor) : base(actor)
        {
        }

        public override Vector2 GetDirection()
        {
            Vector3 target = BallPos();
            Actor carrier = Ball.Instance.Catcher;
            if (carrier != null && carrier != actor)
            {
                float distance = Mathf.Sqrt(actor.SqrDisTarget(target));
                target += carrier.transform.forward.Flat().normalized * (distance * 0.5f);
            }

            return OrFacing(FSMUtils.ActorMoveTowardsTarget(actor, target));
        }
    }

    /// <summary>
    /// Blocks the shot: runs to the point halfway between the ball and the basket the opponents
    /// score at.
    /// </summary>
    public class DefendShotState : FSMState
    {
        public DefendShotState(Actor actor) : base(actor)
        {
        }

        public override Vector2 GetDirection()
        {
            return OrFacing(FSMUtils.ActorMoveTowardsTarget(actor, Vector3.Lerp(BallPos(), DefendPos(), 0.5f)));
        }
    }

    /// <summary>
    /// Runs straight for the actor's dunk spot (GetMidShotPos) off by m_TouchDownOffMin..Max,
    /// picked on Enter.
    /// </summary>
    public class AttackShotState : FSMState
    {
        private Vector3 offset;

        public AttackShotState(Actor actor) : base(actor)
        {
        }

        protected internal override void Enter()
        {
            offset = RandomOffset(Attri.m_TouchDownOffMin, Attri.m_TouchDownOffMax);
        }

        public override Vector2 GetDirection()
        {
            return OrFacing(FSMUtils.ActorMoveTowardsTarget(actor, ShotPos(offset)));
        }
    }

    /// <summary>
    /// Runs for the dunk spot as AttackShot does, but when opponents come within m_CheckDistance
    /// it sidesteps them for m_DodgeRetime: twice the away heading plus the goal heading, which
    /// always points away from them and keeps going forward when it can.
    /// </summary>
    public class GoAndDodgeState : FSMState
    {
        private Vector3 offset;
        private Vector2 dodgeDir;
        private float dodgeUntil;

        public GoAndDodgeState(Actor actor) : base(actor)
        {
        }

        protected internal override void Enter()
        {
            offset = RandomOffset(Attri.m_TouchDownOffMin, Attri.m_TouchDownOffMax);
            dodgeUntil = float.NegativeInfinity;
        }

        public override Vector2 GetDirection()
        {
            Vector2 goal = FSMUtils.ActorMoveTowardsTarget(actor, ShotPos(offset));
            if (Time.time >= dodgeUntil)
            {
                Vector2 away = AwayFromOpponents();
                if (away.sqrMagnitude < 0.01f)
                {
                    return OrFacing(goal);
                }

                dodgeDir = (2 * away + goal).normalized;
                dodgeUntil = Time.time + Attri.m_DodgeRetime;
            }

            return dodgeDir;
        }
    }

    /// <summary>
    /// Keeps away from opponents: flees those within m_CheckDistance (their average), or else the
    /// nearest one, re-deciding every m_DodgeRetime.
    /// </summary>
    public class AttackDodgeState : FSMState
    {
        private Vector2 dir;

        public AttackDodgeState(Actor actor) : base(actor)
        {
        }

        public override Vector2 GetDirection()
        {
            if (Retime(ref nextPick, Attri.m_DodgeRetime))
            {
                dir = AwayFromOpponents();
                if (dir.sqrMagnitude < 0.01f)
                {
                    dir = FSMUtils.ActorAvoidTarget(actor, NearestOpponent().transform);
                }
            }

            return OrFacing(dir);
        }
    }

    /// <summary>
    /// Charges the nearest opponent, re-picked every m_ToNearRetime. Within m_RushStopDistance it
    /// stops steering and keeps its heading, so the charge runs through instead of circling.
    /// </summary>
    public class AttackBumpNearestState : FSMState
    {
        private Actor target;
        private Vector2 rushDir;

        public AttackBumpNearestState(Actor actor) : base(actor)
        {
        }

        protected internal override void Enter()
        {
            base.Enter();
            rushDir = Vector2.zero;
        }

        public override Vector2 GetDirection()
        {
            if (Retime(ref nextPick, Attri.m_ToNearRetime))
            {
                target = NearestOpponent();
            }

            float stop = Attri.m_RushStopDistance;
            if (rushDir.sqrMagnitude < 0.01f || actor.SqrDisTarget(target.transform.position.Flat()) > stop * stop)
            {
                rushDir = FSMUtils.ActorMoveTowardsTarget(actor, target.transform);
            }

            return OrFacing(rushDir);
        }
    }

    /// <summary>
    /// Circles the ball (its carrier) at a radius of m_BallOffMin..Max re-picked every
    /// m_ToBallRetime, in a direction picked on Enter, keeping apart from team-mates.
    /// </summary>
    public class AttackOrbitState : FSMState
    {
        private float radius;
        private float sense;

        public AttackOrbitState(Actor actor) : base(actor)
        {
        }

        protected internal override void Enter()
        {
            base.Enter();
            sense = Random.Range(0, 2) == 0 ? -1f : 1f;
        }

        public override Vector2 GetDirection()
        {
            if (Retime(ref nextPick, Attri.m_ToBallRetime))
            {
                radius = Random.Range(Attri.m_BallOffMin, Attri.m_BallOffMax);
            }

            // Aims at the point on the circle 45 degrees further round from the actor.
            Vector3 center = BallPos();
            Vector3 rel = actor.transform.position.Flat() - center;
            float angle = Mathf.Atan2(rel.z, rel.x) + sense * Mathf.PI / 4;
            Vector3 point = center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;

            Vector2 dir = FSMUtils.ActorMoveTowardsTarget(actor, point) + FSMUtils.SeparationOtherDir(actor);
            return OrFacing(dir.normalized);
        }
    }

    /// <summary>
    /// Sweeps across the court at the ball's depth, from one side to the other, turning back on
    /// reaching a side or after m_TurnBackRetime, keeping apart from team-mates.
    /// </summary>
    public class AttackPatrolState : FSMState
    {
        private float side;
        private float nextTurn;

        public AttackPatrolState(Actor actor) : base(actor)
        {
        }

        protected internal override void Enter()
        {
            side = actor.transform.position.x > 0 ? -1f : 1f;
            nextTurn = Time.time + Attri.m_TurnBackRetime;
        }

        public override Vector2 GetDirection()
        {
            float sideX = HelpUtil.sizeX - 30;
            bool timeUp = Attri.m_TurnBackRetime > 0 && Time.time >= nextTurn;
            if (timeUp || side * actor.transform.position.x >= sideX - 10)
            {
                side = -side;
                nextTurn = Time.time + Attri.m_TurnBackRetime;
            }

            Vector3 target = new Vector3(side * sideX, 0, BallPos().z);
            Vector2 dir = FSMUtils.ActorMoveTowardsTarget(actor, target) + FSMUtils.SeparationOtherDir(actor);
            return OrFacing(dir.normalized);
        }
    }
}
