using System.Collections.Generic;
using Assets.Scripts.Models;

/// <summary>
/// A level map: '#' wall, 'R' robot, 'B' box, 'E' exit, 'H' hand breaker, '.' empty; the first
/// line is the highest row.
/// </summary>
public static class LevelMap
{
    // Indexed by TileType: Player, Wall, Box, Exit, HandBreaker.
    private const string TileChars = "R#BEH";

    public static World Read(string[] lines)
    {
        List<Tile> tiles = new List<Tile>();
        for (int row = 0; row < lines.Length; row++)
        {
            int y = lines.Length - 1 - row;
            for (int x = 0; x < lines[row].Length; x++)
            {
                int type = TileChars.IndexOf(lines[row][x]);
                if (type == 0)
                {
                    tiles.Add(new TilePlayer(x, y));
                }
                else if (type > 0)
                {
                    tiles.Add(new Tile((TileType)type, x, y));
                }
            }
        }
        return new World(tiles);
    }

    /// <summary>
    /// The board as the World has it, in the same characters.
    /// </summary>
    public static string[] Write(World world)
    {
        int width = 0, height = 0;
        foreach (Tile tile in world.Tiles)
        {
            width = System.Math.Max(width, tile.X + 1);
            height = System.Math.Max(height, tile.Y + 1);
        }
        string[] lines = new string[height];
        for (int row = 0; row < height; row++)
        {
            char[] line = new char[width];
            for (int x = 0; x < width; x++)
            {
                Tile tile = world.GetTile(x, height - 1 - row);
                line[x] = tile == null ? '.' : TileChars[(int)tile.Type];
            }
            lines[row] = new string(line);
        }
        return lines;
    }
}
