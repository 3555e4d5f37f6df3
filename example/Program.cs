/*
 * Reads a level map, then either asks the solver for the shortest solution or builds the scene,
 * shows the level and plays each move given. After every move it runs frames until the
 * presentation stops playing. It then prints the board, each non-wall tile's view position, the
 * sounds heard and the robot's new animator triggers. The exit code is 0 on success, 1 when no
 * solution is found, and 2 for bad arguments or an unknown move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.GameState.Persistance;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using Assets.Scripts.Solver.Datatypes;
using Solver.Datatypes;
using Solver.Enumerations;
using UnityEngine;

/// <summary>
/// The start: builds the GameplayScene, shows the level of a map file and plays the moves given
/// (U R D L, X restarts), printing what happened; or, with --solve N, prints the level's shortest
/// solution within N states.
/// </summary>
public static class Program
{
    /// <summary>
    /// This caps the frames run for one move, so an animation that never ends cannot hang the run;
    /// a capped move reports 10000 frames.
    /// </summary>
    private const int MaxFramesPerMove = 10000;
    /// <summary>
    /// The letter order must match Direction.All and DirectionIndex. A letter's index picks the
    /// direction to play, and a direction's index picks the letter back when a solution is printed.
    /// </summary>
    private const string Moves = "URDL";

    public static int Main(string[] args)
    {
        // --solve counts only as the second argument and needs exactly one value after it.
        // Anywhere else it is rejected later as an unknown move.
        if (args.Length < 1 || (args.Length > 1 && args[1] == "--solve" && args.Length != 3))
        {
            Console.Error.WriteLine("usage: Example <level map> [U|R|D|L|X ...]  |  Example <level map> --solve N");
            return 2;
        }
        World world = LevelMap.Read(File.ReadAllLines(args[0]));
        if (args.Length > 1 && args[1] == "--solve")
        {
            // The solve path never builds the scene, and int.Parse throws on a value that is not a
            // number.
            return Solve(world, int.Parse(args[2]));
        }

        GameplayScene.Build();
        GameData.CurrentLevelData = new LevelData();
        WorldPresentationManager.Instance.ShowWorld(world);
        RobotBehaviour robot = (RobotBehaviour)GameData.GetTileBehaviour(world.Player);
        // This counts the robot animator triggers already printed, so each move lists only the new
        // ones.
        int triggersSeen = 0;
        PrintBoard(world);

        for (int i = 1; i < args.Length; i++)
        {
            ActionResult result = null;
            // Lower-case letters are accepted too.
            string move = args[i].ToUpperInvariant();
            if (move == "X")
            {
                // A restart leaves result null, so the winning check below is skipped.
                WorldPresentationManager.Instance.Restart();
                Console.WriteLine("X: restart");
            }
            else if (move.Length == 1 && Moves.Contains(move))
            {
                result = WorldPresentationManager.Instance.PlayDirection(Direction.All[Moves.IndexOf(move)]);
                int frames = 0;
                for (; WorldPresentationManager.Instance.IsPlaying && frames < MaxFramesPerMove; frames++)
                {
                    Host.RunFrame();
                }
                Console.WriteLine("{0}: {1} ({2} frames)", move, result.ActionResultType, frames);
            }
            else
            {
                Console.Error.WriteLine("unknown move: " + args[i]);
                return 2;
            }

            PrintBoard(world);
            List<string> views = new List<string>();
            foreach (Tile tile in world.Tiles)
            {
                if (tile.Type != TileType.Wall)
                {
                    // Walls are left out. Each position prints through Vector2's two-decimal
                    // format, as in Box (3.00, 2.00).
                    views.Add(tile.Type + " " + (Vector2)GameData.GetTileBehaviour(tile).transform.position);
                }
            }
            Console.WriteLine("  views: " + string.Join(", ", views));
            Console.WriteLine("  heard: " + string.Join(", ", AudioSource.Heard));
            // The list is cleared so that the next move lists only its own sounds.
            AudioSource.Heard.Clear();
            // A restart rebinds the animator, which clears its triggers.
            List<string> triggers = new List<string>(robot.RobotAnimator.Triggers);
            // For example, after 5 triggers a restart leaves 1. The minimum drops triggersSeen to
            // 1 so that trigger is printed, where 5 would give GetRange a negative count and
            // throw.
            triggersSeen = Math.Min(triggersSeen, triggers.Count);
            Console.WriteLine("  robot triggers: " + string.Join(", ", triggers.GetRange(triggersSeen, triggers.Count - triggersSeen)));
            triggersSeen = triggers.Count;

            if (result != null && result.ActionResultType == ActionResultType.WinningMove)
            {
                Transform exit = GameData.GetTileBehaviour(world.ExitTile).transform;
                Console.WriteLine("  level completed; key pass hidden: {0}, end particles on: {1}",
                    !exit.Find("KeyPass").gameObject.activeSelf, robot.transform.Find("EndgameParticles").gameObject.activeSelf);
            }
        }
        // The run returns 0 even when the moves never finish the level.
        return 0;
    }

    private static void PrintBoard(World world)
    {
        foreach (string line in LevelMap.Write(world))
        {
            Console.WriteLine("  " + line);
        }
    }

    private static int Solve(World world, int numberOfSteps)
    {
        // Each tile's start cell is recorded before the solver runs, and it names that tile in the
        // statistics printout.
        Dictionary<Tile, string> startCells = new Dictionary<Tile, string>();
        foreach (Tile tile in world.Tiles)
        {
            startCells[tile] = string.Format("{0} at ({1}, {2})", tile.Type, tile.X, tile.Y);
        }

        Solution solution = new Solver.Components.Solver(world).GetShortestSolution(numberOfSteps);
        if (solution == null)
        {
            Console.WriteLine("no solution within {0} states", numberOfSteps);
            // Exit code 1 separates "no solution" from a usage error, which gives 2.
            return 1;
        }

        List<string> directions = new List<string>();
        foreach (Direction direction in solution.GetActionSequence())
        {
            directions.Add(Moves[direction.DirectionIndex].ToString());
        }
        Console.WriteLine("solution: " + string.Join(" ", directions));
        // States include the start, so 4 states mean 3 moves.
        Console.WriteLine("moves: {0}, hint steps: {1}", solution.States.Count - 1, string.Join(", ", solution.GetHintSteps()));
        foreach (KeyValuePair<Tile, TileStatistics> statistics in solution.Statistics)
        {
            List<string> features = new List<string>();
            foreach (KeyValuePair<SpecialFeatureType, int> usage in statistics.Value.UsagesOfSpecialFeatures)
            {
                features.Add(usage.Key + " " + usage.Value);
            }
            Console.WriteLine("  {0}: {1} usages ({2})", startCells[statistics.Key], statistics.Value.NumberOfUsages, string.Join(", ", features));
        }
        return 0;
    }
}
