/*
 * Supplies fixed word lists for the ACT word-list stages. One list is a ten-word bank given in one
 * of three fixed orders or freshly shuffled. The other is twenty recognition words in four groups
 * of five, which can stay in order or be shuffled within groups, across groups or in full. The two
 * order-list methods produce serialized enum names for editor dropdowns, and the two word-list
 * methods turn an enum value into a word sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using Serialization;

namespace ACT.WordList
{
    public static class WordListPicker
    {
        static readonly string[] fixedWordBank =
        {
            "Butter",
            "Arm",
            "Shore",
            "Letter",
            "Queen",
            "Cabin",
            "Pole",
            "Ticket",
            "Grass",
            "Engine"
        };

        /// <summary>
        /// Each row is a permutation of indices into fixedWordBank, picked by casting a
        /// WordOrderType to int.
        /// </summary>
        static readonly int[][] fixedWordOrders =
        {
            new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 },
            new[] { 7, 5, 0, 2, 9, 1, 4, 3, 6, 8 },
            new[] { 4, 8, 1, 5, 6, 2, 0, 9, 7, 3 }
        };

        /// <summary>
        /// The four groups contain all ten bank words plus ten other words.
        /// </summary>
        static readonly string[][] fixedRecognitionWordGroups =
        {
            new[]
            {
                "Church",
                "Coffee",
                "Butter",
                "Dollar",
                "Arm",
            },
            new[]
            {
                "Shore",
                "Five",
                "Letter",
                "Hotel",
                "Mountain",
            },
            new[]
            {
                "Queen",
                "Cabin",
                "Slipper",
                "Pole",
                "Village",
            },
            new[]
            {
                "String",
                "Ticket",
                "Troops",
                "Grass",
                "Engine",
            },
        };

        public static IEnumerable<string> GetWordOrderList()
        {
            // Walks the enum values from Trial1 up to, but not including, the LAST sentinel.
            for (var i = WordOrderType.Trial1; i < WordOrderType.LAST; i++)
                yield return i.ToSerializationString();
        }

        public static IEnumerable<string> GetWordList(WordOrderType wordOrder)
        {
            // WordOrderType values past the three fixed rows get a shuffle of all ten indices.
            // Since this is an iterator, each enumeration of the result can shuffle again.
            var wordIndices = (int)wordOrder < fixedWordOrders.Length
                ? fixedWordOrders[(int)wordOrder]
                : Enumerable.Range(0, fixedWordBank.Length).Shuffled().ToArray();
            foreach (var i in wordIndices)
                yield return fixedWordBank[i];
        }

        public static IEnumerable<string> GetRecognitionWordOrderList()
        {
            for (var i = RecognitionWordOrderType.Standard; i < RecognitionWordOrderType.LAST; i++)
                yield return i.ToSerializationString();
        }

        public static IEnumerable<string> GetRecognitionWordList(RecognitionWordOrderType wordOrder)
        {
            var words = Enumerable.Empty<string>();
            switch (wordOrder)
            {
                case RecognitionWordOrderType.RandomWithinGroups:
                    foreach (var group in fixedRecognitionWordGroups)
                        words = words.Concat(group.Shuffled());
                    break;
                case RecognitionWordOrderType.RandomGroupOrder:
                    foreach (var group in fixedRecognitionWordGroups.Shuffled())
                        words = words.Concat(group);
                    break;
                case RecognitionWordOrderType.RandomGroupOrderAndWithinGroups:
                    foreach (var group in fixedRecognitionWordGroups.Shuffled())
                        words = words.Concat(group.Shuffled());
                    break;
                // Covers Standard, RandomFull and any other value: the groups stay in their fixed
                // order, and RandomFull then shuffles all twenty words together.
                default:
                    foreach (var group in fixedRecognitionWordGroups)
                        words = words.Concat(group);
                    if (wordOrder == RecognitionWordOrderType.RandomFull)
                        words = words.Shuffled();
                    break;
            }
            return words;
        }

        public static bool IsFixedWord(string word)
        {
            // The match ignores case, using the invariant culture.
            return fixedWordBank.Contains(word, StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
