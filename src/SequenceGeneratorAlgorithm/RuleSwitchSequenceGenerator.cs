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
    /// a mixed set both, 8 trials. The list is put in a random order in which no rule, shape or
    /// colour repeats more often in a row than its restriction allows (0 = no limit; the rule
    /// limit applies to lists of both rules only). A red square and a blue circle
    /// match one response card under both rules (congruent); a blue square and a red circle don't.
    /// </summary>
    public class RuleSwitchSequenceGenerator
    {
        const int MaxAttempts = 1000;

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

        /// <summary>
        /// A random order that keeps the restrictions: each next trial is drawn from those that
        /// don't make a run too long; when none is left the order is started again.
        /// </summary>
        List<Item> Shuffled(List<Item> items)
        {
            bool bothRules = items.Select(i => i.problemType).Distinct().Count() > 1;
            List<Item> list = null;
            for (int attempt = 0; attempt < MaxAttempts; attempt++)
            {
                var remaining = new List<Item>(items);
                list = new List<Item>();
                while (remaining.Count > 0)
                {
                    var candidates = remaining.Where(item => KeepsRestrictions(list, item, bothRules)).ToList();
                    if (candidates.Count == 0) break;

                    var next = candidates[random.Next(candidates.Count)];
                    list.Add(next);
                    remaining.Remove(next);
                }

                if (remaining.Count == 0) return list;
            }

            Debug.LogWarning("[RuleSwitchSequenceGenerator] No order meets the repeat restrictions; the restrictions are dropped.");
            return items.OrderBy(i => random.Next()).ToList();
        }

        bool KeepsRestrictions(List<Item> list, Item next, bool bothRules)
        {
            return (!bothRules || RunWith(list, next, i => (int)i.problemType) <= Limit(maxRepeatProblemType))
                && RunWith(list, next, i => (int)i.stimShape) <= Limit(maxRepeatShapeType)
                && RunWith(list, next, i => (int)i.stimColor) <= Limit(maxRepeatColorType);
        }

        /// <summary>The length of the run that next ends when it is appended to list.</summary>
        static int RunWith(List<Item> list, Item next, Func<Item, int> key)
        {
            int run = 1;
            for (int i = list.Count - 1; i >= 0 && key(list[i]) == key(next); i--) run++;
            return run;
        }

        static int Limit(int maxRepeat) => maxRepeat > 0 ? maxRepeat : int.MaxValue;

    }
}
