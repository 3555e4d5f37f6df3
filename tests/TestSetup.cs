using System;
using System.IO;
using System.Runtime.CompilerServices;
using Assets.Scripts.GameState.Persistance;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using Solver.Datatypes;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state (singletons, settings, frames).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup
{
    [ModuleInitializer]
    public static void PointPersistentDataAtTemporaryFolder()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "tile-puzzle-tests-" + Guid.NewGuid()));
    }

    public static World Level(params string[] lines)
    {
        return LevelMap.Read(lines);
    }

    /// <summary>
    /// The example's GameplayScene showing the level, as the start builds it.
    /// </summary>
    public static World Show(params string[] lines)
    {
        GameplayScene.Build();
        GameData.CurrentLevelData = new LevelData();
        World world = Level(lines);
        WorldPresentationManager.Instance.ShowWorld(world);
        AudioSource.Heard.Clear();
        return world;
    }

    /// <summary>
    /// Plays a direction and runs frames until its move has played; returns the frames run.
    /// </summary>
    public static int Play(Direction direction, out ActionResult result)
    {
        result = WorldPresentationManager.Instance.PlayDirection(direction);
        int frames = 0;
        while (WorldPresentationManager.Instance.IsPlaying)
        {
            Host.RunFrame();
            Assert.True(++frames < 10000, "the move never finished");
        }
        return frames;
    }

    public static T View<T>(Tile tile) where T : TileBehaviourBase
    {
        return (T)GameData.GetTileBehaviour(tile);
    }
}
