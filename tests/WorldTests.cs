/*
 * Drives the model directly, with no views. DoSolverAction plays one direction and reports what
 * happened; the Solver searches for winning sequences from the world's state; MovesFinder lists
 * the distinct moves reachable by chaining grabs through hand nodes. The levels show the rules: a
 * direction pulls the first tile in line toward the robot, or the robot toward a wall or the exit,
 * while a hand node is grabbed and passes the arm on in the next direction. Coordinates count y up
 * from the bottom row, as in the other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using Solver.Components;
using Solver.Datatypes;
using Solver.Enumerations;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Short names for the four directions keep the expected sequences readable.
    /// </summary>
    private static readonly Direction U = Direction.Up, R = Direction.Right, D = Direction.Down, L = Direction.Left;

    private static ActionResultType[] Play(World world, params Direction[] directions)
    {
        // Each direction is applied to the same world in turn, so later results depend on earlier
        // moves.
        return directions.Select(direction => world.DoSolverAction(direction).ActionResultType).ToArray();
    }

    [Fact]
    public void TheSolverFindsTheShortestAFirstAndEveryWinningSolution()
    {
        World world = TestSetup.Level(
            "#####",
            "#E#.#",
            "#...#",
            "#B.R#",
            "#...#",
            "#####");
        var solver = new Solver.Components.Solver(world);
        WorldSnapshot start = world.GetSnapshot();

        // Traced from the robot at (3,2): Left pulls the box from (1,2) to (2,2); Down pulls the
        // robot to (3,1), above the bottom wall; Left pulls it to (1,1); Up, now clear of the box,
        // pulls it toward the exit at (1,4). The last three are the robot's three PulledTo uses,
        // and the first is the box's one PulledByPlayer.
        Solution shortest = solver.GetShortestSolution(6);
        Assert.Equal(new[] { L, D, L, U }, shortest.GetActionSequence());
        Assert.Equal(new[] { 1, 3 }, shortest.GetHintSteps());
        var robot = shortest.Statistics[world.Player];
        Assert.Equal(3, robot.UsagesOfSpecialFeatures[SpecialFeatureType.PulledTo]);
        Tile box = world.Tiles.Single(tile => tile.Type == TileType.Box);
        Assert.Equal(1, shortest.Statistics[box].UsagesOfSpecialFeatures[SpecialFeatureType.PulledByPlayer]);

        // A search leaves the world where it last looked.
        world.SetGameState(start);
        // Every solution must end on a winning move, stay within six states and differ from all
        // the others in its action sequence, and the shortest must be among them.
        Solution[] all = solver.GetAllSolutions(6);
        Assert.Contains(all, solution => solution.GetActionSequence().SequenceEqual(shortest.GetActionSequence()));
        Assert.All(all, solution => Assert.True(solution.States.Last().CurrentMove.IsWinning));
        Assert.All(all, solution => Assert.True(solution.States.Count <= 6));
        Assert.Equal(all.Select(solution => string.Join(",", solution.GetActionSequence().Select(d => d.ToString()))).Distinct().Count(), all.Length);

        world.SetGameState(start);
        // The first solution found need not be the shortest, only one of the winning ones.
        Solution first = solver.GetFirstSolution(6);
        Assert.True(first.States.Last().CurrentMove.IsWinning);
        Assert.Contains(all, solution => solution.GetActionSequence().SequenceEqual(first.GetActionSequence()));
        world.SetGameState(start);
        // No solution fits a limit of 3 when the shortest needs four actions, so the result is
        // null.
        Assert.Null(solver.GetShortestSolution(3));
    }

    [Fact]
    public void ABoxIsPulledToTheRobotAndTheRobotToAWallOrToTheExit()
    {
        World world = TestSetup.Level(
            "#######",
            "#.....#",
            "#R..B.#",
            "#.....#",
            "#E....#",
            "#######");
        Tile box = world.GetTile(4, 3);
        var events = new List<string>();
        box.TileGrabbed += (tile, direction) => events.Add("grabbed " + direction);
        box.TilePostGrabbed += (tile, direction) => events.Add("post-grabbed " + direction);

        // Right pulls the box from (4,3) to (2,3), against the robot at (1,3); TileGrabbed fires
        // before TilePostGrabbed, and only the box is listed as using a feature.
        ActionResult boxPull = world.DoSolverAction(R);
        Assert.Equal(ActionResultType.Move, boxPull.ActionResultType);
        Assert.Equal((2, 3), (box.X, box.Y));
        Assert.Same(world.Player, box.CollisionTile);
        Assert.Equal(new[] { "grabbed Right", "post-grabbed Right" }, events);
        Assert.Equal(SpecialFeatureType.PulledByPlayer, boxPull.MoveResult.UsedFeaturesTileMap[box]);
        Assert.Single(boxPull.MoveResult.UsedFeaturesTileMap);

        // Up pulls the robot from (1,3) to (1,4), under the top wall, and marks it PulledTo.
        ActionResult wallPull = world.DoSolverAction(U);
        Assert.Equal(ActionResultType.Move, wallPull.ActionResultType);
        Assert.Equal((1, 4), (world.Player.X, world.Player.Y));
        Assert.Equal(TileType.Wall, world.Player.CollisionTile.Type);
        Assert.Equal(SpecialFeatureType.PulledTo, wallPull.MoveResult.UsedFeaturesTileMap[world.Player]);

        // Down now meets the exit at (1,1): the robot stops beside it at (1,2), with the exit as
        // its collision tile, and that already counts as the winning move.
        Assert.Equal(ActionResultType.WinningMove, world.DoSolverAction(D).ActionResultType);
        Assert.Equal((1, 2), (world.Player.X, world.Player.Y));
        Assert.Same(world.ExitTile, world.Player.CollisionTile);
    }

    [Fact]
    public void NothingInReachOrATileInTheVeryNextCellIsNoAction()
    {
        World world = TestSetup.Level("..R.B.");
        Tile box = world.GetTile(4, 0);
        var notGrabbable = new List<Direction>();
        box.TileNotGrabbable += (tile, direction) => notGrabbable.Add(direction);

        // Robot at (2,0) and box at (4,0) on a one-row level: Left meets only empty cells and the
        // edge, Up leaves the level, Right pulls the box to (3,0), and Right again finds it in the
        // very next cell.
        Assert.Equal(new[] { ActionResultType.NoAction, ActionResultType.NoAction, ActionResultType.Move, ActionResultType.NoAction }, Play(world, L, U, R, R));
        // Only the attempt on the adjacent box raises TileNotGrabbable; the pull that succeeded
        // does not.
        Assert.Equal(new[] { R }, notGrabbable);
        Assert.Equal(3, box.X);
    }

    [Fact]
    public void AHandNodeRelaysTheArmAndIsPulledBackTheWayItCame()
    {
        World world = TestSetup.Level(
            "#######",
            "#R..H.#",
            "#.....#",
            "#...B.#",
            "#######");
        Tile node = world.GetTile(4, 3), box = world.GetTile(4, 1);
        var relayed = new List<Tile>();
        var postGrabbed = new List<Direction>();
        world.Player.HandMovementNodeAdded += relayed.Add;
        node.TilePostGrabbed += (tile, direction) => postGrabbed.Add(direction);

        // Right grabs and activates the node at (4,3); Down then relays the arm through it and
        // pulls the box from (4,1) to (4,2), against the node, which ends deactivated, with exit
        // direction Down and no held nodes.
        Assert.Equal(ActionResultType.Grab, world.DoSolverAction(R).ActionResultType);
        Assert.True(node.IsActivated);
        Assert.Equal(ActionResultType.Move, world.DoSolverAction(D).ActionResultType);
        Assert.Equal(new[] { node }, relayed);
        Assert.Equal(new[] { D }, postGrabbed);
        Assert.Equal(D, node.ExitDirection);
        Assert.Equal((4, 2), (box.X, box.Y));
        Assert.Same(node, box.CollisionTile);
        Assert.False(node.IsActivated);
        Assert.Empty(world.HeldNodes);

        // Back the way the arm came: the node is pulled next to the robot, and no further.
        Assert.Equal(new[] { ActionResultType.Grab, ActionResultType.Move, ActionResultType.Grab, ActionResultType.NoAction }, Play(world, R, L, R, L));
        // After a grab, a pull to the left, a second grab and a refused second pull, the node
        // stands at (2,3), beside the robot at (1,3).
        Assert.Equal((2, 3), (node.X, node.Y));
    }

    [Fact]
    public void AHeldNodeIsNotGrabbedTwice()
    {
        World world = TestSetup.Level(
            "#######",
            "#RH.H.#",
            "#.....#",
            "#.H.H.#",
            "#######");
        // Right, Down, Right, Up chain the robot at (1,3) through the nodes at (2,3), (2,1), (4,1)
        // and (4,3); Left from (4,3) points back at (2,3), already held, so it is NoAction rather
        // than a second grab, and no node is left held.
        Tile first = world.GetTile(2, 3);
        int grabs = 0;
        first.TileGrabbed += (tile, direction) => grabs++;

        Assert.Equal(new[] { ActionResultType.Grab, ActionResultType.Grab, ActionResultType.Grab, ActionResultType.Grab, ActionResultType.NoAction }, Play(world, R, D, R, U, L));
        Assert.Equal(1, grabs);
        Assert.Empty(world.HeldNodes);
    }

    [Fact]
    public void MovesFinderKeepsOneMovePerSnapshotWithTheFewestDirectionChanges()
    {
        World world = TestSetup.Level(
            "###########",
            "#..H.....H#",
            "#.........#",
            "#B.H.H.H.R#",
            "###########");
        // Robot at (9,1), box at (1,1), nodes at (3,1), (5,1) and (7,1) on its row and at (3,3)
        // and (9,3) two rows above.
        Tile box = world.GetTile(1, 1);

        // The finder starts from the current snapshot and gives one Move per distinct resulting
        // snapshot.
        Move[] moves = new MovesFinder(world).FindPossibleMoves(world.GetSnapshot());

        // Up, Left, Down, Left reaches the same node as Left four times, with more turns.
        Move boxPulled = Assert.Single(moves, move => move.MoveSnapshot.DynamicTilesSnapshots.Any(tile => tile.MovedTile == box && tile.X == 2));
        Assert.Equal(new[] { L, L, L, L }, boxPulled.ActionSequence);
        // No two moves may end in equal snapshots.
        Assert.Equal(moves.Length, moves.Select(move => move.MoveSnapshot).Distinct(new SnapshotComparer()).Count());
    }

    [Fact]
    public void MovesFinderStopsAtItsDefenseLimitWhenGrabsGoDeep()
    {
        // Fifteen nodes in a grid let the grab chains grow deep enough to reach the finder's
        // limit, which it reports on the console while still returning moves.
        World world = TestSetup.Level(
            "#########",
            "#R.H.H.H#",
            "#.......#",
            "#H.H.H.H#",
            "#.......#",
            "#H.H.H.H#",
            "#.......#",
            "#H.H.H.H#",
            "#########");
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured into log and restored in finally, so a failing search does
        // not leave the console redirected for other tests.
        Console.SetOut(log);
        try
        {
            Assert.NotEmpty(new MovesFinder(world).FindPossibleMoves(world.GetSnapshot()));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("MoveFinder gots defense limit.", log.ToString());
    }

    /// <summary>
    /// Compares snapshots with WorldSnapshot.Compare; every hash is 0, so Distinct puts all
    /// snapshots in one bucket and Equals decides every pair.
    /// </summary>
    private class SnapshotComparer : IEqualityComparer<WorldSnapshot>
    {
        public bool Equals(WorldSnapshot first, WorldSnapshot second)
        {
            return first.Compare(second);
        }

        public int GetHashCode(WorldSnapshot snapshot)
        {
            return 0;
        }
    }
}
