/*
 * Builds a flanker trial list from a comma-separated list of numeric trial codes. Initialize
 * parses the codes and throws for a string that fails to parse. GenerateSequence turns each code
 * into one trial, puts the trials in a bag and redraws the whole bag until no four consecutive
 * trials share a trial type or a direction. The result holds one trial per code, in the order of
 * the accepted pass.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using RALNOFEN.DataStructures.Generic;

namespace SequenceGeneratorAlgorithm
{
    [PropertyChoiceTitle("Fixed Trials")]
    public class EFMatFlankerFixedTrialsGenerator: SequenceGeneratorAlgorithmBase
    {
        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        /// <summary>
        /// Parsed codes. The list stays empty until Initialize succeeds.
        /// </summary>
        private List<int> trials = new List<int>();

        public override void Initialize()
        {
            try
            {
                // Each comma-separated piece is trimmed before parsing, so "1, 2 ,3" gives [1, 2,
                // 3]. Any exception here, including one from a null Trials string or a piece like
                // "x", is replaced by an ArgumentException that names the input.
                trials = Trials.Split(',').Select(s => int.Parse(s.Trim())).ToList();
            }
            catch
            {
                throw new ArgumentException("[FixedTrialsGenerator] Invalid trials string: " + Trials);
            }

            if (trials.Count == 0)
            {
                throw new ArgumentException("[FixedTrialsGenerator] Cannot run with empty trials.");
            }
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            List<EFMatCongruency.EFMatCongruencyDatasetItem> sequence = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            bool valid = false;

            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            for (int i = 0; i < trials.Count; i++)
            {
              
                    // Code 1 is congruent Left, 2 is congruent Right and 3 is incongruent Left.
                    // Every other value, such as 0 or 7, becomes incongruent Right.
                    if (trials[i] == 1)
                    {
                        bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                        {
                            trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                            direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                        });
                    }
                    else if (trials[i] == 2)
                    {
                        bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                        {
                            trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                            direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                        });
                    }
                    else if (trials[i] == 3)
                    {
                        bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                        {
                            trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                            direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                        });
                    }
                    else
                    {
                        bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                        {
                            trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                            direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                        });
                    }
                
            }

            // A pass that makes four same-type or four same-direction trials in a row is cleared
            // and drawn again from a reset bag.
            while (!valid)
            {
                valid = true;
                bag.Reset();
                for (int i = 0, n = bag.Count; i < n; i++)
                {
                    sequence.Add(bag.PopNext());
                    // The windows start at index 3, so a list of fewer than four codes is returned
                    // after one pass.
                    if (i >= 3)
                    {
                        if (sequence[i].trialType == sequence[i - 1].trialType &&
                            sequence[i].trialType == sequence[i - 2].trialType &&
                            sequence[i].trialType == sequence[i - 3].trialType)
                        {
                            valid = false;
                            sequence.Clear();
                            break;
                        }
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
