using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Item = EFMatCongruency.EFMatCongruencyDatasetItem;

namespace SequenceGeneratorAlgorithm
{
    /// <summary>
    /// Builds rule-switch trial lists. A set is every stimulus (red or blue, square or circle)
    /// once under a rule: a colour set is 4 Color-rule trials, a shape set 4 Shape-rule trials and
    /// a mixed set both, 8 trials. The list is shuffled until no rule, shape or colour repeats more
    /// often in a row than its restriction allows (0 = no limit). A red square and a blue circle
    /// match one response card under both rules (congruent); a blue square and a red circle don't.
    /// </summary>
    public class RuleSwitchSequenceGenerator
    {
        const int MaxShuffles = 1000;

        readonly int colorSets;
        readonly int shapeSets;
        readonly int mixedSets;
        /// <summary>Colour trials and shape trials in two blocks, each shuffled alone, instead of one shuffled list.</summary>
        readonly bool blocked;

        int maxRepeatProblemType;
        int maxRepeatShapeType;
        int maxRepeatColorType;

        readonly System.Random random = new System.Random();

        public RuleSwitchSequenceGenerator()
        {
        }

        public RuleSwitchSequenceGenerator(int mixedSets)
        {
            this.mixedSets = mixedSets;
        }

        public RuleSwitchSequenceGenerator(int colorSets, int shapeSets, bool blocked)
        {
            this.colorSets = colorSets;
            this.shapeSets = shapeSets;
            this.blocked = blocked;
        }

        public void SetRestrictions(int maxRepeatProblemType, int maxRepeatShapeType, int maxRepeatColorType)
        {
            this.maxRepeatProblemType = maxRepeatProblemType;
            this.maxRepeatShapeType = maxRepeatShapeType;
            this.maxRepeatColorType = maxRepeatColorType;
        }

        public List<Item> GenerateStimList()
        {
            var colorItems = Sets(Item.ProblemType.Color, colorSets);
            var shapeItems = Sets(Item.ProblemType.Shape, shapeSets);
            var mixedItems = Sets(Item.ProblemType.Color, mixedSets).Concat(Sets(Item.ProblemType.Shape, mixedSets)).ToList();

            if (blocked)
            {
                var list = Shuffled(colorItems);
                list.AddRange(Shuffled(shapeItems));
                list.AddRange(Shuffled(mixedItems));
                return list;
            }

            return Shuffled(colorItems.Concat(shapeItems).Concat(mixedItems).ToList());
        }

        /// <summary>
        /// One trial a code, in order: 1-4 are Color-rule trials, 5-8 Shape-rule trials; within
        /// each four, red square, red circle, blue square, blue circle.
        /// </summary>
        public List<Item> GenerateFixedStimList(List<int> codes)
        {
            return codes.Select(code =>
            {
                if (code < 1 || code > 8) throw new ArgumentException("[RuleSwitchSequenceGenerator] Invalid trial code: " + code);
                int index = code - 1;
                return NewItem((Item.ProblemType)(index / 4), (Item.StimColor)(index / 2 % 2), (Item.StimShape)(index % 2));
            }).ToList();
        }

        List<Item> Sets(Item.ProblemType problemType, int sets)
        {
            var items = new List<Item>();
            for (int set = 0; set < sets; set++)
            {
                foreach (Item.StimColor color in new[] { Item.StimColor.Red, Item.StimColor.Blue })
                {
                    foreach (Item.StimShape shape in new[] { Item.StimShape.Square, Item.StimShape.Circle })
                    {
                        items.Add(NewItem(problemType, color, shape));
                    }
                }
            }
            return items;
        }

        static Item NewItem(Item.ProblemType problemType, Item.StimColor color, Item.StimShape shape)
        {
            bool congruent = (color == Item.StimColor.Red) == (shape == Item.StimShape.Square);
            return new Item
            {
                problemType = problemType,
                stimColor = color,
                stimShape = shape,
                trialType = congruent ? Item.TrialType.Congruent : Item.TrialType.Incongruent,
            };
        }

        List<Item> Shuffled(List<Item> items)
        {
            var list = new List<Item>(items);
            for (int attempt = 0; attempt < MaxShuffles; attempt++)
            {
                for (int i = list.Count - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    (list[i], list[j]) = (list[j], list[i]);
                }

                if (MeetsRestrictions(list)) return list;
            }

            Debug.LogWarning("[RuleSwitchSequenceGenerator] No order meets the repeat restrictions; using the last shuffle.");
            return list;
        }

        bool MeetsRestrictions(List<Item> list)
        {
            return LongestRun(list, i => (int)i.problemType) <= Limit(maxRepeatProblemType)
                && LongestRun(list, i => (int)i.stimShape) <= Limit(maxRepeatShapeType)
                && LongestRun(list, i => (int)i.stimColor) <= Limit(maxRepeatColorType);
        }

        static int Limit(int maxRepeat) => maxRepeat > 0 ? maxRepeat : int.MaxValue;

        static int LongestRun(List<Item> list, Func<Item, int> key)
        {
            int longest = 0, run = 0;
            for (int i = 0; i < list.Count; i++)
            {
                run = i > 0 && key(list[i]) == key(list[i - 1]) ? run + 1 : 1;
                longest = Math.Max(longest, run);
            }
            return longest;
        }
    }
}
