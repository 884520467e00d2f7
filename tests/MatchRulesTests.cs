/*
 * The rules the match jobs rest on: which band of the shot meter the thumb is in, what a contact
 * between a player and an opponent gives (the steal from the front is MatchTests' steal job), how
 * long a knock-down lasts, and the path of a dunk.
 */
using UnityEngine;
using Xunit;

public class MatchRulesTests
{
    [Theory]
    [InlineData(2, new[] { 0 })]
    [InlineData(10, new[] { 2, 3 })]
    [InlineData(20, new[] { 2, 3 })]
    [InlineData(32, new[] { 0 })]
    public void ShotMeterAnswerFollowsTheBandTheThumbIsIn(int frames, int[] answers)
    {
        Play.WithSwitch(32, 1, () =>
        {
            MatchPlay.Start(true);
            ShotItem meter = MatchPlay.Shoot();

            StandIn.RunFrames(frames);

            Assert.Contains(meter.GetAns(), answers);
        });
    }

    [Theory]
    [InlineData(false, true, E_MoveType.Bump)]
    [InlineData(true, false, E_MoveType.Sprinting)]
    public void ARunningPlayerStealsFromTheFrontIsKnockedBackFromBehindAndSprintsOnPastAStandingOpponent(bool facing, bool enemyHasBall, E_MoveType outcome)
    {
        MatchPlay.Start(true);
        Actor me = MatchPlay.Actor(0), enemy = MatchPlay.Actor(5);
        if (enemyHasBall)
        {
            MatchPlay.Catch(enemy);
        }
        else
        {
            enemy.MoveType = E_MoveType.Idle;
        }
        // Away from the others: the opponent faces the player, who runs at 100 and is 9 from it.
        me.transform.position = new Vector3(150, 0, 300);
        me.transform.rotation = Quaternion.LookRotation(facing ? Vector3.forward : Vector3.back);
        enemy.transform.position = new Vector3(150, 0, 309);
        enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
        me.MoveType = E_MoveType.Runing;
        me.bumpController.speed = 100;

        StandIn.RunFrames(1);

        Assert.Empty(StandIn.Exceptions);
        Assert.Equal(outcome, me.MoveType);
        Assert.Equal(E_MoveType.Fly, enemy.MoveType);
        Assert.Equal(outcome == E_MoveType.Hold, Ball.Instance.Catcher == me);
        Assert.Equal(outcome == E_MoveType.Hold ? 1 : 0, LocalDataManager.GetLocalData(LocalDataType.Steal, 0));
    }

    [Fact]
    public void AKnockDownLastsItsFlyTimeEvenRightAfterABumpAndWhenBothTeamsPlayOneRole()
    {
        MatchPlay.Start(true);
        GameManager.Instance.skinIdEnemy = GameManager.Instance.skinIdPlayer;
        MatchPlay.Menu.OnEnter();
        StandIn.RunFrames(2);
        Actor enemy = MatchPlay.Actor(5);
        enemy.MoveType = E_MoveType.Bump;
        StandIn.RunFrames(10);

        enemy.MoveType = E_MoveType.Fly;
        // Past the bump's 0.6 s, within the fly's 2 s.
        StandIn.RunFrames(20);
        Assert.Equal(E_MoveType.Fly, enemy.MoveType);
        StandIn.RunFrames(45);

        Assert.Empty(StandIn.Exceptions);
        Assert.Equal(E_MoveType.Runing, enemy.MoveType);
    }

    [Fact]
    public void BetweenItsContactFramesADunkKeepsToTheLineFromItsStartToTheBasket()
    {
        MatchPlay.Start(true);
        AnimationPos path = AnimationPos.Instance;
        // Dunk 4 has contact frames 30 and 36, with depth offsets 1.2 and 1.
        path.InitDunk(4);
        path.SetScaleAndDir(3, 0.5f, Vector3.zero, new Vector3(100, 0, 100));

        Vector3 pos = path.GetDunkPos(3, 1.1f);

        Assert.Equal(pos.x, pos.z, 3);
    }
}
