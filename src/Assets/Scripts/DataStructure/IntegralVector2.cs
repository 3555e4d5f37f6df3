/*
 * A whole-number grid cell with conversions to and from Unity vectors.
 */
using UnityEngine;

namespace Assets.Scripts.DataStructure
{
    /// <summary>
    /// A cell of the level: X to the right, Y up.
    /// </summary>
    public struct IntegralVector2
    {
        public int X;
        public int Y;

        public IntegralVector2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static explicit operator IntegralVector2(Vector3 vector)
        {
            // The conversion is explicit because it loses the fraction and drops z. Rounding is
            // half to even, so x 2.5 gives 2 and 3.5 gives 4.
            return new IntegralVector2(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y));
        }

        public static implicit operator Vector2(IntegralVector2 vector)
        {
            return new Vector2(vector.X, vector.Y);
        }

        public static implicit operator Vector3(IntegralVector2 vector)
        {
            return new Vector3(vector.X, vector.Y, 0);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
