using System.Collections.Generic;
using Assets.Scripts.GameState.Persistance;

/// <summary>
/// The player's profile, the level being played, and the view shown for each tile.
/// </summary>
public static class GameData
{
    public static ProfileData ProfileData = new ProfileData();

    /// <summary>
    /// Null until a level is chosen.
    /// </summary>
    public static LevelData CurrentLevelData;

    private static readonly Dictionary<Tile, TileBehaviourBase> _tileBehaviours = new Dictionary<Tile, TileBehaviourBase>();

    public static void RegisterTileBehaviour(Tile tile, TileBehaviourBase tileBehaviour)
    {
        _tileBehaviours[tile] = tileBehaviour;
    }

    /// <summary>
    /// Null for a tile that has no view.
    /// </summary>
    public static TileBehaviourBase GetTileBehaviour(Tile tile)
    {
        TileBehaviourBase tileBehaviour;
        _tileBehaviours.TryGetValue(tile, out tileBehaviour);
        return tileBehaviour;
    }
}
