/*
 * Small array, list and bool helpers used across the game's scripts.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// A random element picked by UnityEngine.Random; default for a null or empty array.
        /// </summary>
        public static T GetRandomElement<T>(this T[] array)
        {
            if (array == null || array.Length == 0)
            {
                return default(T);
            }

            // The upper bound is exclusive, so the index always falls in [0, Length).
            return array[Random.Range(0, array.Length)];
        }

        /// <summary>
        /// The array followed by each of the given arrays, in order.
        /// </summary>
        public static T[] Concat<T>(this T[] array, T[][] arrays)
        {
            // A null array inside arrays makes AddRange throw.
            List<T> result = new List<T>(array);
            for (int i = 0; i < arrays.Length; i++)
            {
                result.AddRange(arrays[i]);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Indexes may repeat or come in any order: for [a, b, c], the indexes {2, 0, 2} give [c,
        /// a, c]. An index out of range throws.
        /// </summary>
        public static T[] GetArrayByIndexes<T>(this T[] array, int[] indexes)
        {
            T[] result = new T[indexes.Length];
            for (int i = 0; i < indexes.Length; i++)
            {
                result[i] = array[indexes[i]];
            }
            return result;
        }

        public static T[] GetRange<T>(this T[] array, int index, int count)
        {
            T[] result = new T[count];
            // Array.Copy throws when index plus count runs past the array's end.
            System.Array.Copy(array, index, result, 0, count);
            return result;
        }

        public static void Swap<T>(this List<T> list, int firstIndex, int secondIndex)
        {
            T first = list[firstIndex];
            list[firstIndex] = list[secondIndex];
            list[secondIndex] = first;
        }

        public static T Last<T>(this List<T> list)
        {
            // On an empty list this throws ArgumentOutOfRangeException.
            return list[list.Count - 1];
        }

        public static int ToInt(this bool value)
        {
            return value ? 1 : 0;
        }
    }
}
