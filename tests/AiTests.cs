/*
 * Issue 5: the AI state machine, on the actors of a match started through the game. The test
 * spreads the actors over the court by their transforms (the scene's born points are blank
 * placeholders, which would stack everyone at the centre), gives the ball to an actor as the
 * physics contact would (Ball.OnCollisionEnter), and reads the direction an opponent's AIDirection
 * sends to its MoveController.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using _Scripts.FSM;
using UnityEngine;
using Xunit;

public class AiTests
{
    static List<Actor> StartMatch()
    {
        MatchPlay.Start(true);
        List<Actor> actors = GameManager.Instance.actorList;
        Assert.Equal(10, actors.Count);
        for (int i = 0; i < actors.Count; i++)
        {
            // players in a row at z -300, opponents at z 300, 70 apart
            actors[i].transform.position = new Vector3(-140 + (i % 5) * 70, 0, i < 5 ? -300 : 300);
        }
        return actors;
    }

    [Fact]
    public void OpponentsSendADirectionEveryFrameAndRunOnTheCourt()
    {
        List<Actor> actors = StartMatch();
        var sent = new int[10];
        var start = new Vector3[10];
        for (int i = 5; i < 10; i++)
        {
            int k = i;
            start[k] = actors[k].transform.position;
            actors[k].directionController.OnDirectionReceived += d => sent[k]++;
        }

        StandIn.RunFrames(30);

        Assert.Equal(GameManager.E_State.GAME, GameManager.Instance.State);
        for (int i = 5; i < 10; i++)
        {
            Assert.IsType<AIDirection>(actors[i].directionController);
            Assert.Equal(30, sent[i]);
            Assert.True(Vector3.Distance(start[i], actors[i].transform.position) > 20, actors[i].name + " did not move");
        }
        Assert.Empty(StandIn.Exceptions);
    }

    // the aiGroup index of each situation; Dropped is a loose ball after an opponent lost it
    public enum Holder { Nobody, Self, Mate, Opponent, Dropped }

    /// <summary>
    /// Enemy 1 at the centre, at AI level 1 or 5 (set as GameManager.ResetGame does). Its team row's
    /// aiGroup names the state for the ball situation, and the direction follows that state's name.
    /// </summary>
    [Theory]
    [InlineData(1, Holder.Nobody, StateID.ToBall)]
    [InlineData(1, Holder.Dropped, StateID.ToBall)]
    [InlineData(1, Holder.Self, StateID.AttackShot)]
    [InlineData(5, Holder.Self, StateID.GoAndDodge)]
    [InlineData(1, Holder.Mate, StateID.AttackPatrol)]
    [InlineData(1, Holder.Opponent, StateID.DefendHolder)]
    [InlineData(5, Holder.Opponent, StateID.AttackBumpNearest)]
    public void OpponentStateFollowsTheBallAndSteersAsNamed(int level, Holder holder, StateID expected)
    {
        List<Actor> actors = StartMatch();
        Actor me = actors[5];
        me.teamId = level;
        me.SetTeam();
        me.transform.position = Vector3.zero;
        Actor mate = actors[6];
        mate.transform.position = new Vector3(120, 0, 0);
        Actor opponent = actors[1];
        // in the way to the basket Enemy scores at (-z), nearer than any other actor
        opponent.transform.position = new Vector3(20, 0, -60);
        Ball ball = Ball.Instance;
        ball.transform.position = new Vector3(-70, 10, 50);
        Actor carrier = holder == Holder.Self ? me : holder == Holder.Mate ? mate : holder == Holder.Nobody ? null : opponent;
        if (carrier != null)
        {
            StandIn.Send(ball.gameObject, "OnCollisionEnter", StandIn.NewCollision(carrier.gameObject));
        }
        if (holder == Holder.Dropped)
        {
            ball.DropBall(opponent);
            carrier = null;
        }

        Vector2 dir = Vector2.zero;
        Vector2 toBall = Vector2.zero;
        Vector2 toOpponent = Vector2.zero;
        me.directionController.OnDirectionReceived += d =>
        {
            dir = d;
            Vector3 ballPos = carrier != null ? carrier.transform.position : ball.transform.position;
            toBall = Flat(ballPos - me.transform.position);
            toOpponent = Flat(opponent.transform.position - me.transform.position);
        };
        StandIn.RunFrames(1);

        FSMSystem fsm = (FSMSystem)typeof(AIDirection).GetField("fsm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(me.directionController);
        Assert.Equal(expected, (StateID)me.aiGroup[holder == Holder.Dropped ? 0 : (int)holder]);
        Assert.Same(fsm.States[expected], fsm.State);
        Assert.Equal(1f, dir.magnitude, 2);
        switch (expected)
        {
            case StateID.ToBall:
            case StateID.DefendHolder:
                Assert.InRange(Angle(dir, toBall), 0f, 30.5f);
                break;
            case StateID.AttackShot:
                Assert.True(dir.y < -0.9f, "not heading for its basket: " + dir);
                break;
            case StateID.GoAndDodge:
                Assert.True(Vector2.Dot(dir, -toOpponent.normalized) > 0.5f, "not away from the opponent: " + dir);
                break;
            case StateID.AttackPatrol:
                Assert.True(Mathf.Abs(dir.x) > 0.9f, "not across the court: " + dir);
                break;
            case StateID.AttackBumpNearest:
                Assert.InRange(Angle(dir, toOpponent), 0f, 1f);
                break;
        }
        Assert.Empty(StandIn.Exceptions);
    }

    static float Angle(Vector2 a, Vector2 b)
    {
        return (float)(Math.Acos(Math.Clamp(Vector2.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / Math.PI);
    }

    static Vector2 Flat(Vector3 v)
    {
        return new Vector2(v.x, v.z).normalized;
    }
}
