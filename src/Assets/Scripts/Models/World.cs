using System.Collections.Generic;
using Assets.Scripts.GameState;
using Assets.Scripts.GameStateScripts;
using Solver.Datatypes;
using Solver.Enumerations;
using Solver.Interfaces;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// A level's model and rules. The robot's arm leaves from the robot, or from the last hand node
    /// it holds, and grabs the first tile in the direction: a box is pulled to the arm's origin, the
    /// robot is pulled to a wall or to the exit, and a hand node relays the arm.
    /// </summary>
    public class World : IPlayable
    {
        public readonly List<Tile> Tiles;
        public readonly TilePlayer Player;
        public readonly Tile ExitTile;

        /// <summary>
        /// The hand nodes the arm holds, in the order it reached them.
        /// </summary>
        public readonly List<Tile> HeldNodes = new List<Tile>();

        /// <summary>
        /// The tile grabbed by the last action that grabbed or moved one.
        /// </summary>
        public Tile GrabbedTile { get; private set; }

        private readonly List<Tile> _dynamicTiles = new List<Tile>();
        private readonly Dictionary<Tile, SpecialFeatureType> _usedFeatures = new Dictionary<Tile, SpecialFeatureType>();
        private readonly WorldSnapshot _startSnapshot;
        private readonly int _minX, _maxX, _minY, _maxY;

        public World(List<Tile> tiles)
        {
            Tiles = tiles;
            _minX = _minY = int.MaxValue;
            _maxX = _maxY = int.MinValue;
            foreach (Tile tile in tiles)
            {
                _minX = System.Math.Min(_minX, tile.X);
                _maxX = System.Math.Max(_maxX, tile.X);
                _minY = System.Math.Min(_minY, tile.Y);
                _maxY = System.Math.Max(_maxY, tile.Y);
                if (tile is TilePlayer)
                {
                    Player = (TilePlayer)tile;
                }
                if (tile.Type == TileType.Exit)
                {
                    ExitTile = tile;
                }
                if (tile.Type == TileType.Player || tile.Type == TileType.Box || tile.Type == TileType.HandBreaker)
                {
                    _dynamicTiles.Add(tile);
                    _usedFeatures[tile] = SpecialFeatureType.None;
                }
            }
            _startSnapshot = GetSnapshot();
        }

        public Tile GetTile(int x, int y)
        {
            foreach (Tile tile in Tiles)
            {
                if (tile.X == x && tile.Y == y)
                {
                    return tile;
                }
            }
            return null;
        }

        public WorldSnapshot GetSnapshot()
        {
            TileStateSnapshot[] snapshots = new TileStateSnapshot[_dynamicTiles.Count];
            for (int i = 0; i < snapshots.Length; i++)
            {
                Tile tile = _dynamicTiles[i];
                snapshots[i] = new TileStateSnapshot(tile, tile.X, tile.Y, _usedFeatures[tile]);
            }
            return new WorldSnapshot(snapshots);
        }

        public void SetGameState(WorldSnapshot snapshot)
        {
            foreach (TileStateSnapshot tileSnapshot in snapshot.DynamicTilesSnapshots)
            {
                tileSnapshot.MovedTile.X = tileSnapshot.X;
                tileSnapshot.MovedTile.Y = tileSnapshot.Y;
                _usedFeatures[tileSnapshot.MovedTile] = tileSnapshot.PreviousSpecialFeatureUsed;
            }
            LetGoHeldNodes();
        }

        /// <summary>
        /// Back to the start, every tile telling its view to snap back.
        /// </summary>
        public void Restart()
        {
            SetGameState(_startSnapshot);
            foreach (Tile tile in Tiles)
            {
                tile.Reset();
            }
        }

        public ActionResult DoSolverAction(Direction direction)
        {
            foreach (Tile tile in _dynamicTiles)
            {
                _usedFeatures[tile] = SpecialFeatureType.None;
            }

            ActionResultType resultType = DoAction(direction);

            // Every result but a grab ends the hold: the arm is back with the robot.
            if (resultType != ActionResultType.Grab)
            {
                LetGoHeldNodes();
            }

            if (resultType == ActionResultType.Move || resultType == ActionResultType.WinningMove)
            {
                return new ActionResult(resultType, new MoveResult(GetSnapshot()));
            }
            return new ActionResult(resultType);
        }

        private ActionResultType DoAction(Direction direction)
        {
            Tile origin = Player;
            if (HeldNodes.Count > 0)
            {
                origin = HeldNodes[HeldNodes.Count - 1];
                origin.ExitDirection = direction;

                // Back the way the arm came: the node is pulled to the previous origin.
                if (direction == origin.GrabbedDirection.Opposite)
                {
                    Tile previousOrigin = HeldNodes.Count > 1 ? HeldNodes[HeldNodes.Count - 2] : Player;
                    if (origin.X == previousOrigin.X + origin.GrabbedDirection.Step.X && origin.Y == previousOrigin.Y + origin.GrabbedDirection.Step.Y)
                    {
                        return ActionResultType.NoAction;
                    }
                    GrabbedTile = origin;
                    PullTo(origin, previousOrigin, origin.GrabbedDirection);
                    return ActionResultType.Move;
                }

                Player.AddHandMovementNode(origin);
                origin.PostGrab(direction);
            }

            Tile target = null;
            int distance = 0;
            int x = origin.X + direction.Step.X;
            int y = origin.Y + direction.Step.Y;
            for (; target == null && x >= _minX && x <= _maxX && y >= _minY && y <= _maxY; x += direction.Step.X, y += direction.Step.Y)
            {
                distance++;
                target = GetTile(x, y);
            }

            if (target == null)
            {
                return ActionResultType.NoAction;
            }
            if (target.Type == TileType.HandBreaker && !HeldNodes.Contains(target))
            {
                target.IsActivated = true;
                target.Grab(direction);
                HeldNodes.Add(target);
                GrabbedTile = target;
                return ActionResultType.Grab;
            }
            if (target.Type == TileType.HandBreaker || target == Player)
            {
                return ActionResultType.NoAction;
            }
            if (distance == 1)
            {
                target.NotGrabbable(direction);
                return ActionResultType.NoAction;
            }
            // The robot is not pulled round a corner.
            if (target.Type != TileType.Box && origin != Player)
            {
                return ActionResultType.NoAction;
            }

            target.Grab(direction);
            GrabbedTile = target;
            if (target.Type == TileType.Box)
            {
                PullTo(target, origin, direction);
            }
            else
            {
                Player.X = target.X - direction.Step.X;
                Player.Y = target.Y - direction.Step.Y;
                Player.CollisionTile = target;
                _usedFeatures[Player] = SpecialFeatureType.PulledTo;
            }
            target.PostGrab(direction);

            return target == ExitTile ? ActionResultType.WinningMove : ActionResultType.Move;
        }

        /// <summary>
        /// Pulls the tile to the cell next to the origin, in the direction it lies from there.
        /// </summary>
        private void PullTo(Tile tile, Tile origin, Direction direction)
        {
            tile.X = origin.X + direction.Step.X;
            tile.Y = origin.Y + direction.Step.Y;
            tile.CollisionTile = origin;
            _usedFeatures[tile] = SpecialFeatureType.PulledByPlayer;
        }

        private void LetGoHeldNodes()
        {
            foreach (Tile node in HeldNodes)
            {
                node.IsActivated = false;
            }
            HeldNodes.Clear();
        }
    }
}
