/*
 * The AI state machine that AIDirection runs for one actor. FSMSystem holds one state object per
 * StateID and the current one; assigning a different State calls its Enter, so a state re-picks
 * its targets each time it is switched to. FSMState is the base of the states: GetStateID names
 * the state for the ball situation from the actor's aiGroup, and GetDirection gives the x/z
 * heading. The helpers below are shared by the states in FSMStates.cs.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvData;

namespace _Scripts.FSM
{
    public class FSMSystem
    {
        private FSMState state;

        public Dictionary<StateID, FSMState> States { get; } = new Dictionary<StateID, FSMState>();

        public FSMState State
        {
            get { return state; }
            set
            {
                // AIDirection assigns the state every frame; only a real change counts as entering.
                if (state != value)
                {
                    state = value;
                    state.Enter();
                }
            }
        }

        public void Init(Actor actor)
        {
            States.Clear();
            States[StateID.Idle] = new IdleState(actor);
            States[StateID.AttackDodge] = new AttackDodgeState(actor);
            States[StateID.AttackShot] = new AttackShotState(actor);
            States[StateID.DefendHolder] = new DefendHolderState(actor);
            States[StateID.DefendShot] = new DefendShotState(actor);
            States[StateID.AttackOrbit] = new AttackOrbitState(actor);
            States[StateID.ToBall] = new ToBallState(actor);
            States[StateID.AttackBumpNearest] = new AttackBumpNearestState(actor);
            States[StateID.GoAndDodge] = new GoAndDodgeState(actor);
            States[StateID.AttackPatrol] = new AttackPatrolState(actor);
            State = States[StateID.Idle];
        }

        public void Reset()
        {
            State = States[StateID.Idle];
        }
    }

    public abstract class FSMState
    {
        protected readonly Actor actor;

        protected FSMState(Actor actor)
        {
            this.actor = actor;
        }

        /// <summary>
        /// Time of the next re-decision of the states that re-pick their target (see Retime).
        /// </summary>
        protected float nextPick;

        /// <summary>
        /// Called when the state becomes the current one: the first re-decision is due at once.
        /// </summary>
        protected internal virtual void Enter()
        {
            nextPick = float.NegativeInfinity;
        }

        /// <summary>
        /// The state aiGroup names for the current ball situation, or None while there is no ball.
        /// </summary>
        public virtual StateID GetStateID(E_TeamType actorTeam, E_TeamType ballTeam, bool isBallCatcher, int[] aiGroup)
        {
            if (Ball.Instance == null)
            {
                return StateID.None;
            }

            int situation;
            if (IsBallLoose(ballTeam))
            {
                situation = 0;
            }
            else if (isBallCatcher)
            {
                situation = 1;
            }
            else if (ballTeam == actorTeam)
            {
                situation = 2;
            }
            else
            {
                situation = 3;
            }

            return (StateID)aiGroup[situation];
        }

        public abstract Vector2 GetDirection();

        /// <summary>
        /// A loose ball is one nobody holds: Ball.Catcher is null. Ball.teamType cannot tell it on
        /// its own, since it is None only before the first catch and the Catcher setter turns it
        /// to Player, not None, when the ball is dropped or shot. A ball in flight after a shot
        /// counts as loose.
        /// </summary>
        protected static bool IsBallLoose(E_TeamType ballTeam)
        {
            return ballTeam == E_TeamType.None || Ball.Instance.Catcher == null;
        }

        protected RoleActionAttri Attri
        {
            get { return actor.roleActionAttri; }
        }

        /// <summary>
        /// Where the ball is on the ground: its carrier's position, or the ball's own when loose.
        /// </summary>
        protected static Vector3 BallPos()
        {
            Actor catcher = Ball.Instance.Catcher;
            return (catcher != null ? catcher.transform.position : Ball.Instance.transform.position).Flat();
        }

        /// <summary>
        /// The actor's own scoring spot plus an offset, with x kept inside the dunk lane so that
        /// the actor still runs into the dunk zone.
        /// </summary>
        protected Vector3 ShotPos(Vector3 offset)
        {
            Vector3 pos = FSMUtils.GetMidShotPos(actor, Ball.Instance) + offset;
            pos.x = Mathf.Clamp(pos.x, -HelpUtil.AimX + 5, HelpUtil.AimX - 5);
            return pos;
        }

        /// <summary>
        /// The scoring spot of the actor's opponents: the opposing carrier's own spot, or else the
        /// actor's spot mirrored to the other end.
        /// </summary>
        protected Vector3 DefendPos()
        {
            Actor catcher = Ball.Instance.Catcher;
            if (catcher != null && catcher.teamType != actor.teamType)
            {
                return FSMUtils.GetMidShotPos(catcher, Ball.Instance);
            }

            Vector3 pos = FSMUtils.GetMidShotPos(actor, Ball.Instance);
            pos.z = -pos.z;
            return pos;
        }

        protected Actor NearestOpponent()
        {
            return FSMUtils.GetNearestActor(GameManager.Instance.GetActor(false, actor.teamType), actor.transform);
        }

        /// <summary>
        /// Unit heading away from the opponents within m_CheckDistance (their average), or zero
        /// when none is that close.
        /// </summary>
        protected Vector2 AwayFromOpponents()
        {
            float check = Attri.m_CheckDistance;
            // GetActorByDistance compares squared distances.
            List<Actor> near = GameManager.Instance.GetActorByDistance(actor, false, check * check);
            if (near.Count == 0)
            {
                return Vector2.zero;
            }

            Vector2[] dirs = new Vector2[near.Count];
            for (int i = 0; i < near.Count; i++)
            {
                dirs[i] = FSMUtils.ActorAvoidTarget(actor, near[i].transform);
            }

            Vector2 away = FSMUtils.AverageDir(dirs);
            // Opponents on opposite sides cancel out; then flee the nearest one.
            if (away.sqrMagnitude < 0.01f)
            {
                away = FSMUtils.ActorAvoidTarget(actor, FSMUtils.GetNearestActor(near, actor.transform).transform);
            }

            return away.normalized;
        }

        protected Vector2 Facing()
        {
            return actor.transform.forward.Flat().normalized.ToVector2();
        }

        /// <summary>
        /// The heading, or the actor's facing when it is (near) zero, e.g. standing on the target.
        /// </summary>
        protected Vector2 OrFacing(Vector2 dir)
        {
            return dir.sqrMagnitude < 0.01f ? Facing() : dir;
        }

        /// <summary>
        /// True when the re-decision time has come (always after Enter sets next to -infinity);
        /// it then sets the next one retime seconds ahead.
        /// </summary>
        protected static bool Retime(ref float next, float retime)
        {
            if (Time.time < next)
            {
                return false;
            }

            next = Time.time + retime;
            return true;
        }

        /// <summary>
        /// A flat offset of random length between min and max in a random direction.
        /// </summary>
        protected static Vector3 RandomOffset(float min, float max)
        {
            float length = Random.Range(min, max);
            float angle = Random.Range(0f, 2f * Mathf.PI);
            return new Vector3(Mathf.Cos(angle) * length, 0, Mathf.Sin(angle) * length);
        }
    }
}
