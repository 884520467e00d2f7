/*
 * The match jobs driven as a player drives them: the host's scenes, then the handler a tap calls, with
 * frames run between. The stand-in makes no physics contacts, so where a job needs one the test sends
 * the message Unity would (the ball touching an actor, an actor entering the key's trigger).
 */
using System;
using System.Linq;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays a match through the inputs a player uses: presses on the joystick and taps on dialogs.
/// Collision and trigger messages are sent to objects by hand.
/// </summary>
public static class MatchPlay
{
    /// <summary>
    /// Screen point where every joystick press starts; Drag moves the pointer up to 200 units away
    /// from it.
    /// </summary>
    static readonly Vector3 Stick = new Vector3(500, 300, 0);

    public static GameMenu Menu { get { return (GameMenu)ShellManager.Instance.activeMenu; } }

    public static ModeStateManager Mode { get { return GameManager.Instance.modeManager; } }

    /// <summary>
    /// Index into the actor list. The league tests use 0 as the player's own actor and 5 as an
    /// opponent.
    /// </summary>
    public static Actor Actor(int index)
    {
        return GameManager.Instance.actorList[index];
    }

    /// <summary>Launches the game, presses Start on the home screen and runs until the match is on.</summary>
    public static void Start(bool tutorDone)
    {
        Play.Start();
        // The Tutor flag is written after the launch and before StartAction, so the start opens
        // the league match instead of the tutorial.
        if (tutorDone)
        {
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
        }
        ((StartMenu)ShellManager.Instance.menuMap[E_MenuType.StartMenu]).StartAction();
        // Waits for the game menu, then ten more frames so the match is set up before a test acts.
        Play.RunUntil(() => ShellManager.Instance.activeMenu is GameMenu);
        StandIn.RunFrames(10);
    }

    /// <summary>Physics stand-in: the ball touches the actor.</summary>
    public static void Catch(Actor actor)
    {
        // Sends the ball's OnCollisionEnter with a collision whose object is the actor, as a
        // contact would.
        StandIn.Send(Ball.Instance.gameObject, "OnCollisionEnter", StandIn.NewCollision(actor.gameObject));
    }

    /// <summary>Holds the joystick and pushes it toward a court heading (the camera looks along +z) until
    /// done, then lets go.</summary>
    public static void Drag(Func<Vector3> heading, Func<bool> done)
    {
        // The press gets one frame before any move, and the release gets one frame before done is
        // checked.
        StandIn.MouseDown(Stick);
        StandIn.RunFrames(1);
        // Runs for at most 600 frames. The heading is read again each frame, so pushing toward a
        // moving actor follows it.
        for (int i = 0; i < 600 && !done(); i++)
        {
            // Court x maps to screen x and court z to screen y: a heading of (0,0,1) puts the
            // pointer at (500,500,0). A zero heading normalizes to zero and leaves the pointer on
            // the press point.
            Vector3 push = heading().normalized * 200f;
            StandIn.MouseMove(Stick + new Vector3(push.x, push.z, 0));
            StandIn.RunFrames(1);
        }
        StandIn.MouseUp(Stick);
        StandIn.RunFrames(1);
        // Fails the test if the 600 frames ran out before done.
        Assert.True(done());
    }

    /// <summary>Presses the tutorial's step box.</summary>
    public static void StepStart()
    {
        Menu.StepStart(Menu.stepBox, true);
        StandIn.RunFrames(2);
    }

    /// <summary>A league dunk for the actor's team: it takes the ball at the edge of its dunk area, and the
    /// game dunks and scores. The run-up is driven in the tutorial steps below; past five opponents who
    /// chase the ball it can't be steered reliably.</summary>
    public static void Dunk(Actor actor)
    {
        Catch(actor);
        // The two teams use opposite ends: +410 for the player's team and -410 for the opponents'.
        actor.transform.position = new Vector3(0, 0, actor.teamType == E_TeamType.Player ? 410 : -410);
        Play.RunUntil(() => GameManager.Instance.State == GameManager.E_State.Half);
    }

    /// <summary>Continue on the in-game score dialog: the next kick-off.</summary>
    public static void Continue()
    {
        Play.Dialog<DialogScoreInGame>().CloseAction();
        // Done only when the score dialog is gone and the state is back to GAME.
        Play.RunUntil(() => Play.Dialog<DialogScoreInGame>() == null && GameManager.Instance.State == GameManager.E_State.GAME);
    }

    /// <summary>Runs the league clock out: the result dialog shows.</summary>
    public static void RunClock()
    {
        Play.RunUntil(() => Play.Dialog<DialogScore1>() != null);
    }

    /// <summary>The player has the ball in shooting range and taps the stick: the shot meter opens.</summary>
    public static ShotItem Shoot()
    {
        Actor me = Actor(0);
        Catch(me);
        // z 300 is in shooting range. A press and a release with a frame between them is the tap
        // that opens the meter.
        me.transform.position = new Vector3(0, 0, 300);
        StandIn.MouseDown(Stick);
        StandIn.RunFrames(1);
        StandIn.MouseUp(Stick);
        StandIn.RunFrames(1);
        Assert.True(ShellManager.Instance.shotItem.gameObject.activeSelf);
        return ShellManager.Instance.shotItem;
    }

    /// <summary>Tutorial steps: catch the ball, run it up the court and dunk; shoot from range; take the
    /// ball off the opponent head-on and dunk.</summary>
    public static void DunkStep()
    {
        // The step number is taken before starting, so the wait can ask for exactly one step more.
        int step = Mode.tutorNum;
        StepStart();
        Catch(Actor(0));
        Drag(() => Vector3.forward, () => Ball.Instance.isDunk);
        Play.RunUntil(() => Mode.tutorNum == step + 1);
    }

    public static void ShotStep()
    {
        StepStart();
        Actor me = Actor(0);
        Catch(me);
        // Runs up the court until past z 200, then waits for the meter to stop before clicking.
        Drag(() => Vector3.forward, () => me.transform.position.z > 200);
        ShotItem meter = ShellManager.Instance.shotItem;
        Play.RunUntil(() => meter.isStop);
        meter.ClickAction();
        // Waits for tutorNum 2 directly, because its one caller runs it right after DunkStep.
        Play.RunUntil(() => Mode.tutorNum == 2);
    }

    public static void StealStep()
    {
        int step = Mode.tutorNum;
        StepStart();
        Actor me = Actor(0), enemy = Actor(1);
        Catch(enemy);
        // Two frames pass with the opponent holding the ball before the chase starts.
        StandIn.RunFrames(2);
        // First chases the opponent until the ball changes hands, then runs forward until the dunk
        // starts.
        Drag(() => enemy.transform.position - me.transform.position, () => Ball.Instance.Catcher == me);
        Drag(() => Vector3.forward, () => Ball.Instance.isDunk);
        Play.RunUntil(() => Mode.tutorNum == step + 1);
    }
}

/// <summary>
/// Each test starts a match through MatchPlay and acts through its inputs. It ends by checking
/// StandIn.Exceptions and the saved values the game wrote.
/// </summary>
public class MatchTests
{
    /// <summary>
    /// Without the Tutor flag the start opens the tutorial: one player, no opponents and role 102's
    /// speed. With the flag it opens a league match of five a side with role 10.
    /// </summary>
    [Theory]
    [InlineData(false, E_ModeStateType.Tutorial, 1, 0)]
    [InlineData(true, E_ModeStateType.League, 5, 5)]
    public void StartOpensTheMatchTheTutorFlagPicks(bool tutorDone, E_ModeStateType mode, int players, int enemies)
    {
        MatchPlay.Start(tutorDone);

        Assert.Empty(StandIn.Exceptions);
        Assert.Equal(mode, MatchPlay.Mode.type);
        Assert.True(Ball.Instance != null);
        Assert.Equal(players, GameManager.Instance.GetActor(true, E_TeamType.Player).Count);
        Assert.Equal(enemies, GameManager.Instance.GetActor(true, E_TeamType.Enmey).Count);
        Assert.Equal(CsvUtils.GetRoleAttri(tutorDone ? 10 : 102).m_MaxSpeed, MatchPlay.Actor(0).roleAttri.m_MaxSpeed);
        Assert.IsType<CameraState3RD>(GameCamera.Instance.CameraBehaviour.State);
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(1, 3)]
    public void TutorialStepsEndInAScoreAndTheLastLeadsIntoTheFirstLeagueMatch(int version32, int steps)
    {
        // Switch 32 decides whether the tutorial has a shot step: 0 gives two steps and 1 gives
        // three.
        Play.WithSwitch(32, version32, () =>
        {
            MatchPlay.Start(false);
            MatchPlay.DunkStep();
            if (steps == 3)
            {
                MatchPlay.ShotStep();
            }
            MatchPlay.StealStep();
            // The tutorial is over once league mode is on and its step box shows; by then both
            // full teams, ten actors, are on court.
            Play.RunUntil(() => MatchPlay.Mode.type == E_ModeStateType.League && MatchPlay.Menu.stepBox.activeSelf);

            Assert.Empty(StandIn.Exceptions);
            Assert.Equal(steps, MatchPlay.Mode.tutorNum);
            Assert.Equal(10, GameManager.Instance.actorList.Count);
            Assert.False(LocalDataManager.GetLocalData(LocalDataType.Tutor, false));
            // A hint's analytics event goes once when the hint shows: the free ball's once a step,
            // the steal's once.
            string[] events = Play.Log.ToString().Split('\n');
            // Each step shows the free-ball hint once, so its count equals the number of steps;
            // the steal hint shows once in all.
            Assert.Equal(steps, events.Count(e => e.Contains("Track Tutorial {tutorial_step=4}")));
            Assert.Single(events, e => e.Contains("Track Tutorial {tutorial_step=10}"));
        });
    }

    [Fact]
    public void DraggingIntoTheBallCarrierStealsTheBallKnocksHimDownAndTheCountersUnlock()
    {
        MatchPlay.Start(true);
        // Steal and Bump start one short of 20 and 30. This single steal and knock-down bring them
        // to those counts, and the checks below expect balls 5 and 4 unlocked at that point.
        LocalDataManager.SetLocalData(LocalDataType.Steal, 19);
        LocalDataManager.SetLocalData(LocalDataType.Bump, 29);
        Actor me = MatchPlay.Actor(0), enemy = MatchPlay.Actor(5);
        Vector3 start = me.transform.position;
        MatchPlay.Catch(enemy);

        MatchPlay.Drag(() => enemy.transform.position - me.transform.position, () => Ball.Instance.Catcher == me);

        Assert.Empty(StandIn.Exceptions);
        // The actor has really run to the carrier, ending more than 30 from where it began.
        Assert.True(Vector3.Distance(start, me.transform.position) > 30);
        Assert.Equal(E_MoveType.Fly, enemy.MoveType);
        Assert.Equal(20, LocalDataManager.GetLocalData(LocalDataType.Steal, 0));
        Assert.Equal(30, LocalDataManager.GetLocalData(LocalDataType.Bump, 0));
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Ball, 5));
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Ball, 4));
    }

    [Fact]
    public void TheActorTouchingTheBallCarriesItIntoTheDunkAreaAndTheDunkScores()
    {
        // The tutorial's first step has one player and no opponents, so the run up the court is
        // not contested.
        MatchPlay.Start(false);
        MatchPlay.StepStart();
        Actor me = MatchPlay.Actor(0);
        MatchPlay.Catch(me);

        MatchPlay.Drag(() => Vector3.forward, () => Ball.Instance.isDunk);
        Assert.Equal(E_MoveType.Dunk, me.MoveType);
        Assert.True(Ball.Instance.transform.position.z > HelpUtil.AimY);
        Play.RunUntil(() => MatchPlay.Mode.tutorNum == 1);

        Assert.Empty(StandIn.Exceptions);
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.Score, 0));
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.ScoreByPlayer, 0));
    }

    [Fact]
    public void ShotMeterShowsTheLevelBandsAndAPerfectClickScores()
    {
        Play.WithSwitch(32, 1, () =>
        {
            MatchPlay.Start(true);
            ShotItem meter = MatchPlay.Shoot();
            Dial dial = CsvUtils.GetDial(MatchPlay.Mode.GetLevel());
            // Meter values map to x as value × 5.54 − 277, so 0 sits at −277, 50 at the centre and
            // 100 at 277. Each band's marker sits at its begin value.
            Assert.Equal(dial.perfect_begin * 5.54f - 277f, meter.green.transform.localPosition.x, 1);
            Assert.Equal(dial.good_begin * 5.54f - 277f, meter.blue.transform.localPosition.x, 1);

            // Once the thumb passes x −20 it is in the perfect band, and GetAns reads 1.
            Play.RunUntil(() => meter.thumb.transform.localPosition.x > -20f);
            Assert.Equal(1, meter.GetAns());
            meter.ClickAction();
            Play.RunUntil(() => Play.Dialog<DialogScoreInGame>() != null);

            Assert.Empty(StandIn.Exceptions);
            // The perfect click scores one for the player's side and none for the opponent's.
            Assert.Equal("1", MatchPlay.Menu.leagueLabelScore[0].text);
            Assert.Equal("0", MatchPlay.Menu.leagueLabelScore[1].text);
        });
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(3, 3)]
    public void WalkingIntoTheKeyTakesItAndRaisesCardNumUpToThree(int cards, int expected)
    {
        MatchPlay.Start(true);
        LocalDataManager.SetLocalData(LocalDataType.CardNum, cards);
        GameObject key = GameManager.Instance.keyObj;
        Assert.True(key.activeSelf);

        // The key's trigger gets the actor's collider, as on entry into the trigger.
        StandIn.Send(key, "OnTriggerEnter", MatchPlay.Actor(0).GetComponent<Collider>());
        StandIn.RunFrames(5);

        Assert.Empty(StandIn.Exceptions);
        Assert.False(key.activeSelf);
        Assert.Equal(expected, LocalDataManager.GetLocalData(LocalDataType.CardNum, 0));
        Assert.True(LocalDataManager.GetLocalData(LocalDataType.GetKey, false));
        Assert.True(GameManager.Instance.isGetKey);
    }

    [Fact]
    public void ADrawOnTheClockGoesToSuddenDeathWhereTheNextDunkWinsAndPays()
    {
        MatchPlay.Start(true);
        // Nobody scores, so the clock ends at 0-0. The result dialog shows and closes without a
        // tap, play resumes, and the time label then starts with a plus.
        MatchPlay.RunClock();
        Play.RunUntil(() => Play.Dialog<DialogScore1>() == null && GameManager.Instance.State == GameManager.E_State.GAME);
        StandIn.RunFrames(60);
        Assert.StartsWith("+", MatchPlay.Menu.leagueLabelTime.text);

        // A single dunk brings the result dialog back.
        MatchPlay.Dunk(MatchPlay.Actor(0));
        Play.RunUntil(() => Play.Dialog<DialogScore1>() != null);

        Assert.Empty(StandIn.Exceptions);
        // A win at league level 1 gives 1 league point and that level's win reward. It also moves
        // TaskLevel to 2, stores the score 1-0 and adds one to the court progress.
        LeagueConfigNew config = CsvUtils.GetLeagueConfigNew(1);
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0));
        Assert.Equal(config.winreward, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        Assert.Equal(2, LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
        Assert.Equal(new[] { 1, 0 }, LocalDataManager.GetIntArray(LocalDataType.TaskScore));
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0));
    }

    [Fact]
    public void QuittingFromTheInGameScoreDialogGoesHomeWithNothingSaved()
    {
        MatchPlay.Start(true);
        // An opponent's dunk, so the in-game score dialog is up.
        MatchPlay.Dunk(MatchPlay.Actor(5));

        Play.Dialog<DialogScoreInGame>().BackAction();
        StandIn.RunFrames(30);
        DialogQuery quit = Play.Dialog<DialogQuery>();
        // The quit query is a DialogQuery made from the DialogQuitGame prefab.
        Assert.Equal("DialogQuitGame(Clone)", quit.name);
        quit.YesAction();
        Play.RunUntil(() => ShellManager.Instance.activeMenu is StartMenu);
        StandIn.RunFrames(30);

        Assert.Empty(StandIn.Exceptions);
        // Nothing from the match is kept: no dialog is open, the actors are hidden, and TaskLevel,
        // LeagueExp and TaskScore are untouched.
        Assert.Null(Play.Dialog<UIDialog>());
        Assert.False(MatchPlay.Actor(0).gameObject.activeSelf);
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
        Assert.Equal(0, LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0));
        Assert.Empty(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
    }

    [Fact]
    public void AfterALossAnAdGivesTwentySecondsMoreAndKeepsTheScores()
    {
        MatchPlay.Start(true);
        // Lost 0-1: an opponent dunks, play resumes and the clock runs out.
        MatchPlay.Dunk(MatchPlay.Actor(5));
        MatchPlay.Continue();
        MatchPlay.RunClock();
        Play.RunUntil(() => Play.Dialog<DialogResultEasy>() != null);
        DialogResultEasy result = Play.Dialog<DialogResultEasy>();
        Assert.True(result.buttonAd.activeSelf);

        result.AdAction();
        StandIn.RunFrames(30);

        Assert.Empty(StandIn.Exceptions);
        Assert.Null(Play.Dialog<DialogResultEasy>());
        Assert.Equal(GameManager.E_State.GAME, GameManager.Instance.State);
        // Play resumes with the clock at 40 to 41.5 and the 0-1 score kept, while nothing is paid
        // or advanced.
        Assert.InRange(GameManager.Instance.gameTime, 40f, 41.5f);
        Assert.Equal("0", MatchPlay.Menu.leagueLabelScore[0].text);
        Assert.Equal("1", MatchPlay.Menu.leagueLabelScore[1].text);
        Assert.Equal(0, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
    }

    [Fact]
    public void AfterAWinAnAdGivesTheLevelsRewardRoleOwnedAndSelected()
    {
        MatchPlay.Start(true);
        // TaskLevel 3 picks the level whose video reward role is checked.
        LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 3);
        MatchPlay.Dunk(MatchPlay.Actor(0));
        MatchPlay.Continue();
        MatchPlay.RunClock();
        Play.RunUntil(() => Play.Dialog<DialogResultEasy>() != null);
        Play.Dialog<DialogResultEasy>().CloseAction();
        StandIn.RunFrames(10);
        int role = CsvUtils.GetLevelVideoRole(3);
        // The role is not owned before the ad, so the grant checked below comes from it.
        Assert.False(LocalDataManager.IsHaveInventory(E_InventoryType.Role, role));

        // After a win, the ad offer is open once the result dialog is closed.
        Play.Dialog<DialogAdRewardNew>().WatchAD();
        StandIn.RunFrames(10);

        Assert.Empty(StandIn.Exceptions);
        Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, role));
        Assert.Equal(role, LocalDataManager.GetInventoryId(E_InventoryType.Role));
        Assert.Equal(role, GameManager.Instance.skinIdPlayer);
    }
}
