/*
 * Builds a practice flanker sequence of three blocks in a fixed order: congruent trials only,
 * incongruent trials only, then both types mixed. ConstructSet builds each block from an equal
 * number of left and right items of each included type. It redraws a block until it has no run of
 * four same-direction trials and, in the mixed block, no run of four same-type trials. Initialize
 * must run first to copy PracticeRoundsPerStim.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Parameters;
using RALNOFEN.DataStructures.Generic;

namespace SequenceGeneratorAlgorithm
{
    public class EFMatFlankerPracticeSequenceGenerator : SequenceGeneratorAlgorithmBase
    {
        public bool UseCongruentSets = true;
        public bool UseIncongruentSets = true;
        /// <summary>
        /// Number of Left items, and also of Right items, for each included trial type in each
        /// block.
        /// </summary>
        public int PracticeRoundsPerStim { get; set; }

        private int practiceRoundsPerStim;
        private bool useCongruentSets;
        private bool useIncongruentSets;

        public override void Initialize()
        {
            practiceRoundsPerStim = PracticeRoundsPerStim;
            useCongruentSets = UseCongruentSets;
            useIncongruentSets = UseIncongruentSets;
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            // With PracticeRoundsPerStim = 3, the blocks hold 6, 6 and 12 trials, 24 in all. Each
            // block is tested on its own, so a run can still span the join between two blocks.
            List<EFMatCongruency.EFMatCongruencyDatasetItem> sequence = ConstructSet(true, false, practiceRoundsPerStim);
            sequence.AddRange(ConstructSet(false, true, practiceRoundsPerStim));
            sequence.AddRange(ConstructSet(true, true, practiceRoundsPerStim));
            return sequence;
        }

        /// <summary>
        /// Builds one block. Each true flag adds trialsForEachStimType Left and as many Right items
        /// of that trial type to a fresh bag, so each true flag adds 2 * trialsForEachStimType
        /// trials. With both flags false the bag is empty and an empty list is returned.
        /// </summary>
        protected List<EFMatCongruency.EFMatCongruencyDatasetItem> ConstructSet(bool usingCongruent, bool usingIncongruent
            , int trialsForEachStimType)
        {
            List<EFMatCongruency.EFMatCongruencyDatasetItem> sequence = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            bool valid = false;
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            if (usingCongruent)
            {           
                for (int i = 0; i < trialsForEachStimType; i++)
                {
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                    });
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                    });
                }
            }
            if (usingIncongruent)
            {
                for (int i = 0; i < trialsForEachStimType; i++)
                {
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                    });
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                    });
                }
            }
            // Each pass resets the bag and pops every item. A rejected pass clears the list and
            // breaks out, so the next pass starts over.
            while (!valid)
            {
                valid = true;
                bag.Reset();
                for (int i = 0, n = bag.Count; i < n; i++)
                {
                    sequence.Add(bag.PopNext());
                    if (i >= 3)
                    {
                        // The trial-type run test is made only when both types are present. In a
                        // single-type block every item shares a type, so the test would reject
                        // every pass of four or more items.
                        if(usingCongruent && usingIncongruent)
                        { 
                            if(sequence[i].trialType == sequence[i-1].trialType && 
                                sequence[i].trialType == sequence[i-2].trialType && 
                                sequence[i].trialType == sequence[i-3].trialType)
                            {                               
                                valid = false;
                                sequence.Clear();
                                break;
                            }
                        }
                        // Direction runs are tested in every block, so four Left or four Right
                        // trials in a row reject the pass.
                        if(sequence[i].direction == sequence[i-1].direction &&
                                sequence[i].direction == sequence [i-2].direction &&
                                sequence[i].direction == sequence[i-3].direction)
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
