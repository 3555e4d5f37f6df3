using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Enumerators;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using Solver.Datatypes;
using Solver.Enumerations;
using UnityEngine;

/// <summary>
/// Shows a World with a view for each tile, plays the player's directions on it, one move at a
/// time, and restarts it.
/// </summary>
public class WorldPresentationManager : SingletonPerSceneMonoBehaviour<WorldPresentationManager>
{
    [SerializeField]
    private TilePrefabData[] _tilePrefabs;

    public World World { get; private set; }

    /// <summary>
    /// True while a move plays; input is ignored meanwhile.
    /// </summary>
    public bool IsPlaying { get; private set; }

    public void ShowWorld(World world)
    {
        World = world;
        foreach (Tile tile in world.Tiles)
        {
            GameObject view = Instantiate(GetPrefabForType(tile.Type));
            view.transform.position = new Vector3(tile.X, tile.Y, 0);
            TileBehaviourBase tileBehaviour = view.GetComponent<TileBehaviourBase>();
            GameData.RegisterTileBehaviour(tile, tileBehaviour);
            tileBehaviour.Initialize(tile, world);
        }
    }

    /// <summary>
    /// The World does the action, then its views play it. Returns null when a move still plays.
    /// </summary>
    public ActionResult PlayDirection(Direction direction)
    {
        if (IsPlaying)
        {
            return null;
        }

        List<Tile> heldNodes = new List<Tile>(World.HeldNodes);
        ActionResult result = World.DoSolverAction(direction);
        IsPlaying = true;
        StartCoroutine(PlayActionResult(result, heldNodes));
        return result;
    }

    public void Restart()
    {
        if (!IsPlaying)
        {
            World.Restart();
        }
    }

    private IEnumerator PlayActionResult(ActionResult result, List<Tile> heldNodes)
    {
        var robot = (RobotBehaviour)GameData.GetTileBehaviour(World.Player);

        if (result.ActionResultType == ActionResultType.Grab || result.MoveResult != null)
        {
            TileBehaviourBase grabbed = GameData.GetTileBehaviour(World.GrabbedTile);
            robot.GrabbedTileBehaviour = grabbed;
            yield return StartCoroutine(Animate(robot, TileActionAnimationType.ArmExtend));
            // A held node pulled back is held already: it is not grabbed again.
            if (!heldNodes.Contains(World.GrabbedTile))
            {
                yield return StartCoroutine(Animate(grabbed, TileActionAnimationType.Grabbed));
                heldNodes.Insert(0, World.GrabbedTile);
            }
            yield return StartCoroutine(Animate(robot, TileActionAnimationType.Grabbed));

            if (result.MoveResult != null)
            {
                foreach (Tile movedTile in result.MoveResult.UsedFeaturesTileMap.Keys)
                {
                    yield return StartCoroutine(Animate(GameData.GetTileBehaviour(movedTile), TileActionAnimationType.Move));
                }
                yield return StartCoroutine(Animate(robot, TileActionAnimationType.ArmReturn));
                yield return StartCoroutine(LetGo(heldNodes));

                if (result.ActionResultType == ActionResultType.WinningMove)
                {
                    GameData.CurrentLevelData.Completed = true;
                    yield return robot.StartCoroutine(robot.GameFinishCoroutine());
                }
            }
        }
        else if (heldNodes.Count > 0)
        {
            // The hand comes back to the robot's own cell.
            robot.GrabbedTileBehaviour = robot;
            yield return StartCoroutine(Animate(robot, TileActionAnimationType.ArmReturn));
            yield return StartCoroutine(LetGo(heldNodes));
        }

        IsPlaying = false;
    }

    private IEnumerator LetGo(List<Tile> tiles)
    {
        foreach (Tile tile in tiles)
        {
            yield return StartCoroutine(Animate(GameData.GetTileBehaviour(tile), TileActionAnimationType.LetGo));
        }
    }

    /// <summary>
    /// Starts the view's animation and waits until the view says it finished and the coroutine
    /// it returned, if any, has ended.
    /// </summary>
    private IEnumerator Animate(TileBehaviourBase tileBehaviour, TileActionAnimationType animationType)
    {
        bool finished = false;
        Action<TileBehaviourBase> onFinished = behaviour => finished = true;
        tileBehaviour.AnimationFinished += onFinished;
        Coroutine animation = tileBehaviour.StartAnimation(animationType);
        if (animation != null)
        {
            yield return animation;
        }
        while (!finished)
        {
            yield return null;
        }
        tileBehaviour.AnimationFinished -= onFinished;
    }

    private GameObject GetPrefabForType(TileType tileType)
    {
        for (int i = 0; i < _tilePrefabs.Length; i++)
        {
            if (_tilePrefabs[i].TileType == tileType)
            {
                return _tilePrefabs[i].Prefab;
            }
        }
        return null;
    }

    [Serializable]
    public class TilePrefabData
    {
        public TileType TileType;
        public GameObject Prefab;
    }
}
