using System;
using Assets.Scripts.Models;

/// <summary>
/// The robot. It tells its view each hand node the arm leaves from.
/// </summary>
public class TilePlayer : Tile
{
    public event Action<Tile> HandMovementNodeAdded;

    public TilePlayer(int x, int y) : base(TileType.Player, x, y)
    {
    }

    public void AddHandMovementNode(Tile node)
    {
        if (HandMovementNodeAdded != null)
        {
            HandMovementNodeAdded(node);
        }
    }
}
