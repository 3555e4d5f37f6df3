/*
 * Plays short levels through the scene and checks the views rather than the model: where tile
 * views stand, which door, key and particle children are shown, what the hand's renderers and the
 * robot's animator received, which clips AudioSource.Heard recorded, and how many frames a move
 * takes. Each test builds its level with TestSetup.Show from rows of characters. Coordinates count
 * x from the left and y up from the bottom row, so in a three-row level the middle row is y 1.
 * TestSetup.Play sends one direction, runs frames until that move has played, and returns the
 * frame count.
 */
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using Solver.Datatypes;
using Solver.Enumerations;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// The view's Vector3 position is narrowed to Vector2, so z plays no part in the comparisons.
    /// </summary>
    private static Vector2 Position(Tile tile)
    {
        return GameData.GetTileBehaviour(tile).transform.position;
    }

    /// <summary>
    /// Looks up a direct child by its exact name; a missing child makes Find give null and the test
    /// fail with a NullReferenceException.
    /// </summary>
    private static bool IsActive(Component parent, string child)
    {
        return parent.transform.Find(child).gameObject.activeSelf;
    }

    [Fact]
    public void ABoxPullPlaysUntilTheBoxStandsOnItsNewCell()
    {
        World world = TestSetup.Show(
            "#######",
            "#R..B.#",
            "#######");
        Tile box = world.GetTile(4, 1);
        var robot = TestSetup.View<RobotBehaviour>(world.Player);
        RobotHandBehaviour hand = robot.GetComponentInChildren<RobotHandBehaviour>();

        // PlayDirection only starts the move and no frame has run yet, so the box view still
        // stands on its start cell (4,1).
        Assert.NotNull(WorldPresentationManager.Instance.PlayDirection(Direction.Right));
        Assert.Equal(new Vector2(4, 1), Position(box));
        // Input while the move plays is ignored; the frames run until it has played.
        ActionResult ignored;
        TestSetup.Play(Direction.Up, out ignored);
        Assert.Null(ignored);

        // The pull brings the box from (4,1) to (2,1), the cell beside the robot at (1,1); the
        // hand ends on that cell with every renderer under it hidden.
        Assert.Equal(new Vector2(2, 1), Position(box));
        Assert.Equal(new Vector2(1, 1), Position(world.Player));
        Assert.Equal(new Vector2(2, 1), (Vector2)hand.transform.position);
        Assert.All(hand.GetComponentsInChildren<Renderer>(), renderer => Assert.False(renderer.enabled));
        Assert.Contains("BoxGrab", AudioSource.Heard);
        Assert.Contains("BoxHit", AudioSource.Heard);
    }

    [Fact]
    public void AHandBreakerRelaysTheArmWithItsDoorsClosedRoundIt()
    {
        World world = TestSetup.Show(
            "#######",
            "#R..H.#",
            "#.....#",
            "#...B.#",
            "#######");
        // The breaker H is at (4,3) on the robot's row, and the box is two rows below it at (4,1).
        var breaker = TestSetup.View<TileBehaviourHandBreaker>(world.GetTile(4, 3));
        var robot = TestSetup.View<RobotBehaviour>(world.Player);
        Tile box = world.GetTile(4, 1);
        ActionResult result;
        // Right grabs the breaker, which gives a Grab result and sends the HoldingSomething
        // trigger to the robot's animator.
        TestSetup.Play(Direction.Right, out result);
        Assert.Equal(ActionResultType.Grab, result.ActionResultType);
        Assert.Contains("HoldingSomething", robot.RobotAnimator.Triggers);

        // While the downward relay has started but not yet played, the Up and Left doors are shown
        // and Right and Down hidden; the Play call below sends input that is ignored and runs the
        // frames to the end.
        WorldPresentationManager.Instance.PlayDirection(Direction.Down);
        Assert.True(IsActive(breaker, "DoorUp"));
        Assert.True(IsActive(breaker, "DoorLeft"));
        Assert.False(IsActive(breaker, "DoorRight"));
        Assert.False(IsActive(breaker, "DoorDown"));
        TestSetup.Play(Direction.Down, out result);

        // The box is pulled from (4,1) to (4,2), against the breaker, and every door is hidden
        // again once the move has played.
        Assert.Equal(new Vector2(4, 2), Position(box));
        foreach (string door in new[] { "DoorUp", "DoorRight", "DoorDown", "DoorLeft" })
        {
            Assert.False(IsActive(breaker, door));
        }

        // Grabbed again, then nothing in reach from it: the hand comes back to the robot.
        TestSetup.Play(Direction.Right, out result);
        // From the breaker at (4,3) the top wall is the very next cell upward, so the hand view
        // returns to the robot's cell (1,3).
        TestSetup.Play(Direction.Up, out result);
        Assert.Equal(ActionResultType.NoAction, result.ActionResultType);
        Assert.Equal(new Vector2(1, 3), (Vector2)robot.GetComponentInChildren<RobotHandBehaviour>().transform.position);
    }

    [Fact]
    public void AHeldNodePulledBackAtOnceStandsOnItsNewCellWithNoLoopLeftPlaying()
    {
        World world = TestSetup.Show(
            "#######",
            "#R..H.#",
            "#######");
        ActionResult result;
        // Right grabs the H at (4,1); the very next input, Left, pulls it to (2,1), beside the
        // robot.
        TestSetup.Play(Direction.Right, out result);
        TestSetup.Play(Direction.Left, out result);

        Assert.Equal(ActionResultType.Move, result.ActionResultType);
        Assert.Equal(new Vector2(2, 1), Position(world.GetTile(2, 1)));
        // No AudioSource under the AudioManager may still be looping once the pull has played.
        Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), source => source.loop);
    }

    [Fact]
    public void AWinningMoveCompletesTheLevelAndPlaysTheFinale()
    {
        World world = TestSetup.Show(
            "#####",
            "#R.E#",
            "#####");
        // Before any move the exit's KeyPass child is shown.
        var exit = TestSetup.View<TileBehaviourExit>(world.ExitTile);
        Assert.True(IsActive(exit, "KeyPass"));

        ActionResult result;
        // The exit at (3,1) is in reach to the right, so this single move wins the level.
        TestSetup.Play(Direction.Right, out result);

        Assert.Equal(ActionResultType.WinningMove, result.ActionResultType);
        Assert.True(GameData.CurrentLevelData.Completed);
        Assert.False(IsActive(exit, "KeyPass"));
        Assert.True(IsActive(TestSetup.View<RobotBehaviour>(world.Player), "EndgameParticles"));
        Assert.Contains("RobotJumpIn", AudioSource.Heard);
    }

    [Fact]
    public void ARestartPutsEveryViewBackOnItsStartCell()
    {
        World world = TestSetup.Show(
            "#######",
            "#.....#",
            "#R..B.#",
            "#######");
        ActionResult result;
        // Right pulls the box from (4,1) to (2,1); Up then pulls the robot to (1,2), under the top
        // wall.
        TestSetup.Play(Direction.Right, out result);
        TestSetup.Play(Direction.Up, out result);
        Assert.Equal(new Vector2(1, 2), Position(world.Player));

        // Restart puts the robot view back on (1,1) and the box view, looked up again on its start
        // cell, back on (4,1).
        WorldPresentationManager.Instance.Restart();

        Assert.Equal(new Vector2(1, 1), Position(world.Player));
        Assert.Equal(new Vector2(4, 1), Position(world.GetTile(4, 1)));
    }

    [Fact]
    public void TheRobotMovesSlowerWhileInsideOneWayTriggers()
    {
        World world = TestSetup.Show(
            "#######",
            "#R....#",
            "#######");
        var robot = TestSetup.View<RobotBehaviour>(world.Player);
        ActionResult result;
        // On an empty row Right pulls the robot from (1,1) to the wall at (5,1); this frame count
        // is the baseline.
        int normal = TestSetup.Play(Direction.Right, out result);

        // Two enters are sent, so two exits are needed before the robot counts as outside again.
        robot.OnTriggerEnter2D(null);
        robot.OnTriggerEnter2D(null);
        // Restart puts the robot back on (1,1) before each timed run, so every run covers the same
        // distance.
        WorldPresentationManager.Instance.Restart();
        int inside = TestSetup.Play(Direction.Right, out result);
        Assert.True(inside > normal, inside + " frames inside, " + normal + " outside");

        // After one of the two exits the move still takes the slow frame count.
        robot.OnTriggerExit2D(null);
        WorldPresentationManager.Instance.Restart();
        Assert.Equal(inside, TestSetup.Play(Direction.Right, out result));

        // The second exit brings back the baseline frame count.
        robot.OnTriggerExit2D(null);
        WorldPresentationManager.Instance.Restart();
        Assert.Equal(normal, TestSetup.Play(Direction.Right, out result));
        Assert.Contains("OneWayPass", AudioSource.Heard);
    }
}
