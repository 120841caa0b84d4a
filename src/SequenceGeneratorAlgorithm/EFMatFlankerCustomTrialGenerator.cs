/*
 * Builds a flanker trial list from four requested counts, one for each pairing of congruency and
 * direction. GenerateSequence fills one bag with exactly those items, then repeatedly empties it
 * into a list. Any pass that produces four trials in a row with the same trial type, or with the
 * same direction, is discarded. Initialize must run first to copy the counts from the input
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.DataStructures.Generic;

namespace SequenceGeneratorAlgorithm
{
    [PropertyChoiceTitle("Custom Trial Sequence")]
    public class EFMatFlankerCustomTrialGenerator : SequenceGeneratorAlgorithmBase
    {
        [DisplayInputField("CongruentLeft")]
        public int CongruentLeft { get; set; }

        [DisplayInputField("CongruentRight")]
        public int CongruentRight { get; set; }

        [DisplayInputField("IncongruentLeft")]
        public int IncongruentLeft { get; set; }

        [DisplayInputField("IncongruentRight")]
        public int IncongruentRight { get; set; }

        /// <summary>
        /// Copies of the input counts, read only by GenerateSequence.
        /// </summary>
        private int congruentLeft;
        private int congruentRight;
        private int incongruentLeft;
        private int incongruentRight;

        public override void Initialize()
        {
            congruentLeft = CongruentLeft;
            congruentRight = CongruentRight;
            incongruentLeft = IncongruentLeft;
            incongruentRight = IncongruentRight;
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            List<EFMatCongruency.EFMatCongruencyDatasetItem> sequence = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            bool valid = false;
            // The bag holds CongruentLeft + CongruentRight + IncongruentLeft + IncongruentRight
            // items, so counts of 5, 5, 5 and 5 give 20 trials.
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            for (int i = 0; i < congruentLeft; i++)
            {
                bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                });
            }
            for (int i = 0; i < congruentRight; i++)
            {
                bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                });
            }
            for (int i = 0; i < incongruentLeft; i++)
            {
                bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                });
            }
            for (int i = 0; i < incongruentRight; i++)
            {
                bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                });
            }
            // Every pass resets the bag and pops all of its items into sequence, testing each new
            // item against the three before it.
            while (!valid)
            {
                valid = true;
                bag.Reset();
                for (int i = 0, n = bag.Count; i < n; i++)
                {
                    sequence.Add(bag.PopNext());
                    // Runs are tested from the fourth item on, the first point where four items
                    // exist. A list of fewer than four items is accepted on the first pass.
                    if (i >= 3)
                    {
                        // Four equal trial types in a row, such as items 3 to 6 all congruent,
                        // reject the pass. The list is cleared and the outer loop draws again.
                        if (sequence[i].trialType == sequence[i - 1].trialType &&
                            sequence[i].trialType == sequence[i - 2].trialType &&
                            sequence[i].trialType == sequence[i - 3].trialType)
                        {
                            valid = false;
                            sequence.Clear();
                            break;
                        }
                        // The same rule applies to direction, so four Left trials in a row also
                        // reject the pass. Both tests look only at the window ending at item i, so
                        // any run longer than three is caught as soon as its fourth item arrives.
                        if (sequence[i].direction == sequence[i - 1].direction &&
                            sequence[i].direction == sequence[i - 2].direction &&
                            sequence[i].direction == sequence[i - 3].direction)
                        {
                            valid = false;
                            sequence.Clear();
                            break;
                        }
                    }
                }
            }
            return sequence;
        }
    }
}
