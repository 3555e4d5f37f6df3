using Assets.Scripts.DataStructure;

namespace Assets.Scripts.GameStateScripts
{
    /// <summary>
    /// The four directions, compared by reference. DirectionIndex follows N, E, S, W (Up, Right,
    /// Down, Left), the order of All.
    /// </summary>
    public class Direction
    {
        public static readonly Direction Up = new Direction("Up", 0, new IntegralVector2(0, 1));
        public static readonly Direction Right = new Direction("Right", 1, new IntegralVector2(1, 0));
        public static readonly Direction Down = new Direction("Down", 2, new IntegralVector2(0, -1));
        public static readonly Direction Left = new Direction("Left", 3, new IntegralVector2(-1, 0));

        public static readonly Direction[] All = { Up, Right, Down, Left };

        public readonly int DirectionIndex;

        /// <summary>
        /// The cell step of one move in this direction; Up is +Y.
        /// </summary>
        public readonly IntegralVector2 Step;

        private readonly string _name;

        private Direction(string name, int directionIndex, IntegralVector2 step)
        {
            _name = name;
            DirectionIndex = directionIndex;
            Step = step;
        }

        public Direction Opposite
        {
            get
            {
                return All[(DirectionIndex + 2) % All.Length];
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
