using System;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;

/// <summary>
/// One tile of a level's model. The World moves it and raises its events; its view listens.
/// </summary>
public class Tile
{
    public readonly TileType Type;
    public int X;
    public int Y;

    /// <summary>
    /// The arm's direction when it reached this tile.
    /// </summary>
    public Direction GrabbedDirection;

    /// <summary>
    /// For a hand node: the direction the arm left it in.
    /// </summary>
    public Direction ExitDirection;

    public bool IsActivated;

    public event Action<Tile, Direction> TileGrabbed;
    public event Action<Tile, Direction> TilePostGrabbed;
    public event Action<Tile> TileClicked;
    public event Action<Tile, Direction> TileNotGrabbable;
    public event Action TileReset;

    public Tile(TileType type, int x, int y)
    {
        Type = type;
        X = x;
        Y = y;
    }

    /// <summary>
    /// The tile this one hit in its last move, until its view has played the hit.
    /// </summary>
    public Tile CollisionTile { get; set; }

    /// <summary>
    /// The model has no blocks, so no tile leads one.
    /// </summary>
    public Tile BlockLeaderTile
    {
        get
        {
            return null;
        }
    }

    public void Grab(Direction direction)
    {
        GrabbedDirection = direction;
        if (TileGrabbed != null)
        {
            TileGrabbed(this, direction);
        }
    }

    public void PostGrab(Direction direction)
    {
        if (TilePostGrabbed != null)
        {
            TilePostGrabbed(this, direction);
        }
    }

    public void NotGrabbable(Direction direction)
    {
        if (TileNotGrabbable != null)
        {
            TileNotGrabbable(this, direction);
        }
    }

    public void Reset()
    {
        if (TileReset != null)
        {
            TileReset();
        }
    }
}
