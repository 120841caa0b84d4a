/*
 * Random list helpers: an in-place Fisher-Yates shuffle, a shuffled copy built on it, and a random
 * pick, each using the given Random or one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Extensions
{
    public static class CollectionExtensions
    {
        private static readonly Random sharedRandom = new Random();

        /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
        public static void Shuffle<T>(this IList<T> list, Random random = null)
        {
            random ??= sharedRandom;
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j spans 0 to i inclusive, so an item may stay; with three items, i=2 draws from
                // 0-2, then i=1 from 0-1.
                int j = random.Next(i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>A shuffled copy of the items.</summary>
        public static List<T> Shuffled<T>(this IEnumerable<T> items, Random random = null)
        {
            List<T> list = items.ToList();
            list.Shuffle(random);
            return list;
        }

        public static T GetRandomElement<T>(this IList<T> list, Random random = null) =>
            list[(random ?? sharedRandom).Next(list.Count)];
    }
}
