/*
 * Moves an AI player by the state machine state chosen from team, ball ownership and AI group,
 * then turns the direction back near the pitch edge. Init must run before GetDirection or Reset,
 * since fsm is null until then.
 */
using UnityEngine;
using _Scripts.FSM;

public class AIDirection : DirectionController
{
    Actor actor;
    FSMSystem fsm;
    Ball ball;
    private float changeTime = 0.0f;
    private float changeX;


    void Awake()
    {
        actor = GetComponent<Actor>();
        ball = Ball.Instance;
    }

    /// <summary>
    /// A component near the edge is replaced by a unit step inward, whatever its size. With sizeX
    /// 50 and x 34, a dir.x of 2 gives 36 &gt; 35, so dir.x becomes -1. dir.y is tested against z.
    /// </summary>
    private void ClampDirectionInPitch(ref Vector2 dir)
    {
        if (actor.transform.position.x + dir.x > (HelpUtil.sizeX - 15.0f))
        {
            dir.x = -1;
        }
        if (actor.transform.position.x + dir.x < (0 - HelpUtil.sizeX + 15.0f))
        {
            dir.x = 1;
        }

        if (actor.transform.position.z + dir.y > (HelpUtil.sizeY -15.0f))
        {
            dir.y = -1; 
        }

        if (actor.transform.position.z + dir.y < (0 - HelpUtil.sizeY + 15.0f))
        {
            dir.y = 1;
        }
    }
    protected override void GetDirection()
    {
        StateID stateID = fsm.State.GetStateID(actor.teamType, ball.teamType, ball.IsBallCatcher(actor), actor.aiGroup);
        switch (stateID)
        {
            // With no state found, the current state stays and no direction is sent.
            case StateID.None:
                return;
            default:
                fsm.State = fsm.States[stateID];
                var dir = fsm.State.GetDirection();
                ClampDirectionInPitch(ref dir);
                OnDirectionReceived(dir);
                break;
        }

    }

    public void Reset()
    {
        fsm.Reset();
    }

    public void Init()
    {
        fsm = new FSMSystem();
        fsm.Init(actor);
    }



}
