using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using UnityEngine;

public static class SpritesProvider
{
    private const string WallSpritesPath = "Sprites/Walls/Wall_{0}";

    /// <summary>
    /// The wall sprite is named after its wall neighbours in N, E, S, W order, 1 for a wall: a wall
    /// with walls above and to the left only takes "Wall_1001".
    /// </summary>
    public static Sprite GetSpriteForWall(Tile tile, World world)
    {
        string neighbours = string.Empty;
        for (int i = 0; i < Direction.All.Length; i++)
        {
            Tile neighbour = world.GetTile(tile.X + Direction.All[i].Step.X, tile.Y + Direction.All[i].Step.Y);
            neighbours += (neighbour != null && neighbour.Type == TileType.Wall) ? "1" : "0";
        }
        return Resources.Load<Sprite>(string.Format(WallSpritesPath, neighbours));
    }
}
