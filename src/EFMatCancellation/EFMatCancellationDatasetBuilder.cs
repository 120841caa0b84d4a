/*
 * Builds the rows of a cancellation trial, where each row is a list of items holding an image
 * index, an optional letter and a target flag. EFMatCancellationRowLogisticsBuilder lists every
 * arrangement of target and non-target slots that has no run of three targets. The trial builder
 * stores these patterns in DepletableBag collections, draws one pattern per row and fills its
 * slots with images. BuildTrials picks each row's target, color-foil and hard-foil counts from
 * percentage distributions, BuildTrialsLegacy takes target counts from fixed or searched-for
 * combinations, and BuildTrialsManual turns comma-separated strings straight into rows. Bags and
 * quotas are local to each call, and only the random number generators carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.DataStructures.Generic;
using TaskPattern;
using UnityEngine; 

namespace EFMatCancellation
{
    /// <summary>
    /// Enumerates the target/non-target layouts of one row lazily and keeps no state between calls.
    /// </summary>
    public class EFMatCancellationRowLogisticsBuilder
    {
        /// <summary>
        /// Builds each trial as a unique sequence of booleans
        /// for the location of targets and non-targets
        /// </summary>
        /// <param name="targets">The number of boolean true (target) values to include in each trial</param>
        /// <param name="nonTargets">The number of boolean false (non-target) values to include in each trial</param>
        /// <returns></returns>
        public IEnumerable<bool[]> RowLogisticsBuilder(int targets, int nonTargets)
        {
            // Generation and filtering are both lazy, so arrays are produced only as the caller
            // enumerates. For 4 targets and 4 non-targets, 70 arrangements are generated, and any
            // containing three trues in a row is dropped.
            return FilterTriplets(GetAllPermutations(targets, nonTargets));
        }

        /// <summary>
        /// Keeps a row only when no three consecutive slots are all targets: TTFTTFFF passes and
        /// FTTTFFFF is dropped. A row shorter than three always passes because the loop body never
        /// runs.
        /// </summary>
        private IEnumerable<bool[]> FilterTriplets(IEnumerable<bool[]> completeSequence)
        {
            foreach (var rowOfTargets in completeSequence)
            {
                bool? isNotTriplet = true;

                for (int i = 0; i < rowOfTargets.Length - 2; i++) 
                {
                    if (rowOfTargets[i] == true && rowOfTargets[i + 1] == true && rowOfTargets[i + 2] == true)
                    {
                        isNotTriplet = false;
                        break;
                    }
                }
                if (isNotTriplet == true)
                    yield return rowOfTargets;
            }
        }

        private IEnumerable<bool[]> GetAllPermutations(int targets, int nonTargets)
        {
            // The capacity is the full row length, and this one list is shared by every level of
            // the recursion, which grows and shrinks it in place.
            var trialList = new List<bool>(targets + nonTargets);

            foreach (var permutation in RecursiveGetAllPermutations(trialList, targets, nonTargets))
            {
                yield return permutation;
            }
        }

        /// <summary>
        /// Backtracking generator: each level appends true if targets remain, recurses, then
        /// appends false if non-targets remain and recurses again, undoing each append afterwards.
        /// This yields all C(targets + nonTargets, targets) orderings with true first; for 2
        /// targets and 1 non-target the order is TTF, TFT, FTT.
        /// </summary>
        private IEnumerable<bool[]> RecursiveGetAllPermutations(List<bool> trialList, int targets, int nonTargets)
        {
            if (targets == 0 && nonTargets == 0)
            {
                // ToArray copies the shared list, so later Add and RemoveAt calls do not alter
                // arrays already handed to the caller.
                yield return trialList.ToArray();
            }

            if (targets > 0)
            {
                trialList.Add(true);

                foreach (var permutation in RecursiveGetAllPermutations(trialList, targets - 1, nonTargets))
                {
                    yield return permutation;
                }

                // Removing the appended value restores the prefix before the false branch runs;
                // without it that branch would see an extra slot.
                trialList.RemoveAt(trialList.Count - 1);
            }

            if (nonTargets > 0)
            {
                trialList.Add(false);

                foreach (var permutation in RecursiveGetAllPermutations(trialList, targets, nonTargets - 1))
                {
                    yield return permutation;
                }

                trialList.RemoveAt(trialList.Count - 1);
            }
        }
    }
    
    /// <summary>
    /// Turns target counts, foil counts and distributions into rows of EFMatCancellationDatasetItem
    /// by pairing slot patterns with image choices.
    /// </summary>
    public class EFMatCancellationTrialBuilder
    {
        /// <summary>
        /// Static, so every builder instance draws from the same generator through
        /// GetRandomListIndex.
        /// </summary>
        private static readonly System.Random random = new System.Random();

        private int defaultTargetAmount = 4;
        /// <summary>
        /// These two counts are used as the foil counts only in the single-trial path of
        /// BuildTrials.
        /// </summary>
        private int defaultColorFoilAmount = 2;
        private int defaultHardFoilAmount = 2;
        
        // How many stimuli make up one row
        private int numberOfStimuli = 8;
        
        /// <summary>
        /// Reads the first three entries of numTargets, numColorFoils, numHardFoils and each
        /// distribution list, and expects the distributions in percent. Each row gets an option
        /// index for targets, color foils and hard foils through a weighted draw limited by a
        /// per-index quota, and the three counts taken from those indexes should add up to
        /// numberOfStimuli.
        /// </summary>
        public List<EFMatCancellationDatasetRow> BuildTrials(bool useRandomTargets, int numTrials, EFMatCancellationTaskConfig.StimType stimType, List<int> numTargets, List<int> numHardFoils, List<int> numColorFoils, List<int> targetDistribution, List<int> colorFoilDistribution, List<int> hardFoilDistribution)
        {
            int chosenTargetAmount = 0;
            int chosenColorFoilAmount = 0;
            int chosenHardFoilAmount = 0;
            
            List<EFMatCancellationDatasetRow> output = new List<EFMatCancellationDatasetRow>();

            // build the bag of targets / non-targets -> for constructing each row
            EFMatCancellationRowLogisticsBuilder rowLogisticsBuilder = new EFMatCancellationRowLogisticsBuilder();

            // permutations of trial row logistics, choosing from outer N bag
            DepletableBag<bool[]> rowLogisticsFourTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(numTargets[0], numTargets[2]));
            // Bag i pairs numTargets[i] targets with numTargets[2 - i] non-targets, so with
            // [3,4,5] every pattern has 8 slots (3+5, 4+4, 5+3).
            rowLogisticsFourTargets.AutoRefill = true;
            DepletableBag<bool[]> rowLogisticsFiveTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(numTargets[1], numTargets[1]));
            rowLogisticsFiveTargets.AutoRefill = true;
            DepletableBag<bool[]> rowLogisticsSixTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(numTargets[2], numTargets[0]));
            rowLogisticsSixTargets.AutoRefill = true;

            // outer bag that determines which number of targets
            DepletableBag <bool[]>[] bagOfBags  = new DepletableBag<bool[]>[] {rowLogisticsFourTargets, rowLogisticsFiveTargets, rowLogisticsSixTargets};
            
            // A single trial skips the distributions: it takes a pattern from the bag for
            // numTargets[0] and uses the two default foil counts.
            if (numTrials == 1)
            {
                bool[] oneTrialLogistics = bagOfBags[0].PopNext();

                output.Add(BuildTrial(oneTrialLogistics, stimType, defaultColorFoilAmount, defaultHardFoilAmount));

                return output;
            }

            // Each quota is the percentage share of numTrials rounded with Math.Round's default
            // to-even rule. [30,40,30] over 10 trials gives 3, 4 and 3, but 50% of 5 trials is 2.5
            // and rounds to 2, so the quotas need not add up to numTrials.
            double targetFirst = Math.Round((targetDistribution[0] / 100.0) * numTrials);  
            double targetSecond = Math.Round((targetDistribution[1] / 100.0) * numTrials);  
            double targetThird = Math.Round((targetDistribution[2] / 100.0) * numTrials);

            double colorFoilFirst = Math.Round((colorFoilDistribution[0] / 100.0) * numTrials);
            double colorFoilSecond = Math.Round((colorFoilDistribution[1] / 100.0) * numTrials);
            double colorFoilThird = Math.Round((colorFoilDistribution[2] / 100.0) * numTrials);

            double hardFoilFirst = Math.Round((hardFoilDistribution[0] / 100.0) * numTrials);
            double hardFoilSecond = Math.Round((hardFoilDistribution[1] / 100.0) * numTrials);
            double hardFoilThird = Math.Round((hardFoilDistribution[2] / 100.0) * numTrials);

            List<double> trialTargetList = new List<double> {targetFirst, targetSecond, targetThird};
            List<double> trialColorFoilList = new List<double> {colorFoilFirst, colorFoilSecond, colorFoilThird};
            List<double> trialHardFoilList = new List<double> {hardFoilFirst, hardFoilSecond, hardFoilThird};
            
            for (int i = 0; i < numTrials; i++)
            {
                // Each of the three picks is an index into its option list, chosen with the
                // percentages as weights.
                chosenTargetAmount = GetRandomListIndex(targetDistribution);
                chosenColorFoilAmount = GetRandomListIndex(colorFoilDistribution);
                chosenHardFoilAmount = GetRandomListIndex(hardFoilDistribution);

                // When the picked option's quota is used up, the code falls back to the first
                // option with the largest remaining quota. If all quotas are used up it still
                // returns an index, and that quota then goes negative.
                if (trialTargetList[chosenTargetAmount] <= 0) 
                    chosenTargetAmount = trialTargetList.IndexOf(trialTargetList.Max());
                if (trialColorFoilList[chosenColorFoilAmount] <= 0) 
                    chosenColorFoilAmount = trialColorFoilList.IndexOf(trialColorFoilList.Max());
                if (trialHardFoilList[chosenHardFoilAmount] <= 0) 
                    chosenHardFoilAmount = trialHardFoilList.IndexOf(trialHardFoilList.Max());
                
                // Decrementing after the fallback keeps each quota counting the rows still to be
                // given that option.
                trialTargetList[chosenTargetAmount]--;
                trialColorFoilList[chosenColorFoilAmount]--;
                trialHardFoilList[chosenHardFoilAmount]--;

                // The actual counts come from the option lists at the chosen indexes, not from the
                // percentages.
                int trialTargetAmount = numTargets[chosenTargetAmount];
                int trialColorFoilAmount = numColorFoils[chosenColorFoilAmount];
                int trialHardFoilAmount = numHardFoils[chosenHardFoilAmount];

                // Make sure the trial has a valid sum. Otherwise, continue changing items until it's right
                for (int j = 0; j < trialTargetList.Count; j++) 
                {
                    // Each check comes before a reassignment, so a new value is only tested on the
                    // next pass of a loop. The walk replaces the target count, then the color-foil
                    // count, then the hard-foil count, trying a fixed sequence of triples rather
                    // than every combination, and stops at the first triple that sums to
                    // numberOfStimuli. Counts of 4, 2 and 2 already sum to 8 and break out at
                    // once. The quota lists are not changed here.
                    if (GetSumOfTrialTargetFoilList(trialTargetAmount, trialColorFoilAmount, trialHardFoilAmount) == numberOfStimuli) 
                    {
                        break;
                    }
                    
                    trialTargetAmount = numTargets[j];  
               
                    for (int k = 0; k < trialColorFoilList.Count; k++) 
                    {
                        if (GetSumOfTrialTargetFoilList(trialTargetAmount, trialColorFoilAmount, trialHardFoilAmount) == numberOfStimuli)
                            break;
                        
                        trialColorFoilAmount = numColorFoils[k]; 
                     
                        for (int l = 0; l < trialHardFoilList.Count; l++) 
                        {
                            if (GetSumOfTrialTargetFoilList(trialTargetAmount, trialColorFoilAmount, trialHardFoilAmount) == numberOfStimuli)
                                break;

                            trialHardFoilAmount = numHardFoils[l];
                        }
                    }  
                }

                // If the walk finds no triple summing to numberOfStimuli, the error is only logged
                // and the row is still built with the last counts tried.
                if (GetSumOfTrialTargetFoilList(trialTargetAmount, trialColorFoilAmount, trialHardFoilAmount) != numberOfStimuli)
                {
                    Debug.LogError("Could not adjust distributions in trials");
                }
                
                // The slot pattern comes from the bag for chosenTargetAmount, while the foil
                // counts are the values left after the adjustment walk.
                bool[] trialLogistics = bagOfBags[chosenTargetAmount].PopNext();
                
                output.Add(BuildTrial(trialLogistics, stimType, trialHardFoilAmount, trialColorFoilAmount));
            }
            return output;
        }
        
        /// <summary>
        /// Builds one row per entry of trialSequences, so the row count follows that list. Tokens
        /// are split on commas without trimming: for Letters, "a, b" yields " b", which is not a
        /// key of the letter map, while other kinds parse each token with int.Parse.
        /// </summary>
        public List<EFMatCancellationDatasetRow> BuildTrialsManual(bool useRandomTargets, int numTrials, EFMatCancellationTaskConfig.StimType stimType, List<string> trialSequences)
        {
            List<List<int>> newOutput = new List<List<int>>();
            List<List<string>> newOutputLetters = new List<List<string>>();
            foreach (string seed in trialSequences)
            {
                if (stimType == EFMatCancellationTaskConfig.StimType.Letters) {
                    newOutputLetters.Add(seed.Split(',').ToList());
                } else {
                    newOutput.Add(seed.Split(',').Select(int.Parse).ToList());
                }
            }

            List<EFMatCancellationDatasetRow> anotherOutput = new List<EFMatCancellationDatasetRow>();
            // Parsing and building are separate passes, and only one of the two parsed lists is
            // filled for a given stimType.
            if (stimType == EFMatCancellationTaskConfig.StimType.Letters) {
                for (int i = 0; i < newOutputLetters.Count; i++)
                {
                    anotherOutput.Add(BuildLetterTrialManual(stimType, newOutputLetters[i]));
                }
            } else {
                for (int i = 0; i < newOutput.Count; i++)
                {
                    anotherOutput.Add(BuildTrialManual(stimType, newOutput[i]));
                }
            }

            return anotherOutput;
        }

        /// <summary>
        /// Builds rows from three fixed 8-slot pattern bags with 3, 4 and 5 targets. Each row's
        /// target count is drawn from an inner bag of counts, either searched for or fixed.
        /// </summary>
        public List<EFMatCancellationDatasetRow> BuildTrialsLegacy(int numTrials, List<int> numTargets, EFMatCancellationTaskConfig.StimType stimType, bool useRandomTargets, bool useRandomDist)
        {
            List<EFMatCancellationDatasetRow> output = new List<EFMatCancellationDatasetRow>();
            
            // build the bag of targets / non-targets -> for constructing each row
            // rows logistics builder
            EFMatCancellationRowLogisticsBuilder rowLogisticsBuilder = new EFMatCancellationRowLogisticsBuilder();
            
            // permutations of trial row logistics, choosing from outer N bag
            DepletableBag<bool[]> rowLogisticsThreeTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(3, 5));
            rowLogisticsThreeTargets.AutoRefill = true;
            DepletableBag<bool[]> rowLogisticsFourTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(4, 4));
            rowLogisticsFourTargets.AutoRefill = true;
            DepletableBag<bool[]> rowLogisticsFiveTargets = new DepletableBag<bool[]>(rowLogisticsBuilder.RowLogisticsBuilder(5, 3));
            rowLogisticsFiveTargets.AutoRefill = true;

            // outer bag that determines which number of targets
            DepletableBag<bool[]>[] bagOfBags = new DepletableBag<bool[]>[] { rowLogisticsThreeTargets, rowLogisticsFourTargets, rowLogisticsFiveTargets };
            
            // One trial uses a pattern from the 3-target bag straight away, with no distribution.
            if (numTrials == 1)
            {
                bool[] oneTrialLogistics = bagOfBags[0].PopNext();

                output.Add(BuildTrialLegacy(oneTrialLogistics, stimType));

                return output;
            }

            // useRandomDist selects the combination search, and otherwise a fixed 3/4/3 split of
            // numTargets is used. One inner bag is taken once and then supplies a count for every
            // trial.
            DepletableBag<DepletableBag<int>> trialBagOfBags = useRandomDist ? GenerateNumTargetsForNumTrials(useRandomTargets, numTargets, numTrials)
                                                                             : BuildFixedDistribution(numTargets, numTrials);
            trialBagOfBags.AutoRefill = true; 

            DepletableBag<int> trialTargets = trialBagOfBags.PopNext();
            trialTargets.AutoRefill = true;

            for (int i = 0; i < numTrials; i++)
            {
                int nextTrialTargets = trialTargets.PopNext();

                // The bag index is the count minus numTargets[0]: with [3,4,5], a count of 5 gives
                // index 2, the 5-target patterns.
                bool[] nextTrialLogistics = bagOfBags[nextTrialTargets - numTargets[0]].PopNext();

                output.Add(BuildTrialLegacy(nextTrialLogistics, stimType));
            }

            return output;
        }
        
        /// <summary>
        /// Maps each letter to an image in two steps: first through letterToImageIndexMap, then
        /// through imageIndexBag. Because imageIndexBag lists 0 to 7 in order, the second lookup
        /// returns the same number. The letter itself is kept as the item's text.
        /// </summary>
        public static EFMatCancellationDatasetRow BuildLetterTrialManual(EFMatCancellationTaskConfig.StimType stimType, List<string> trialSequence)
        {
            int dogImageIndex = 0;
            int candleImageIndex = 1;
            int dollImageIndex = 2;
            int bagImageIndex = 3;
            int batImageIndex = 4;
            int cupcakeImageIndex = 5;
            int doorImageIndex = 6;
            int pumpkinImageIndex = 7;

            int[] imageIndexBag = new int[] 
            { 
                dogImageIndex,
                candleImageIndex,
                dollImageIndex,
                bagImageIndex,
                batImageIndex,
                cupcakeImageIndex,
                doorImageIndex,
                pumpkinImageIndex
            };

            // Several letters share an image: a and c both give 0, and d, j and k all give 2.
            // Lookup is case-sensitive, and a letter missing from the map throws
            // KeyNotFoundException.
            Dictionary<string, int> letterToImageIndexMap = new Dictionary<string, int>{
                {"a", dogImageIndex},
                {"b", candleImageIndex},
                {"c", dogImageIndex},
                {"d", dollImageIndex},
                {"e", bagImageIndex},
                {"f", batImageIndex},
                {"g", cupcakeImageIndex},
                {"h", doorImageIndex},
                {"i", pumpkinImageIndex},
                {"j", dollImageIndex},
                {"k", dollImageIndex},
                {"l", bagImageIndex},
                {"m", batImageIndex},
                {"n", cupcakeImageIndex},
                {"o", doorImageIndex},
                {"p", pumpkinImageIndex}
            };

            DepletableBag<int> typeOne = new DepletableBag<int>();
            typeOne.Add(imageIndexBag[dogImageIndex]);
            typeOne.Add(imageIndexBag[candleImageIndex]);

            DepletableBag<int> typeTwo = new DepletableBag<int>();
            typeTwo.Add(imageIndexBag[dollImageIndex]);
            typeTwo.Add(imageIndexBag[bagImageIndex]);
            typeTwo.Add(imageIndexBag[batImageIndex]);
            typeTwo.Add(imageIndexBag[cupcakeImageIndex]);
            typeTwo.Add(imageIndexBag[doorImageIndex]);
            typeTwo.Add(imageIndexBag[pumpkinImageIndex]);

            DepletableBag<int> typeThree = new DepletableBag<int>();
            typeThree.Add(imageIndexBag[dollImageIndex]);
            typeThree.Add(imageIndexBag[bagImageIndex]);
            typeThree.Add(imageIndexBag[batImageIndex]);

            DepletableBag<int> typeFour = new DepletableBag<int>();
            typeFour.Add(imageIndexBag[cupcakeImageIndex]);
            typeFour.Add(imageIndexBag[doorImageIndex]);
            typeFour.Add(imageIndexBag[pumpkinImageIndex]);
        
            EFMatCancellationDatasetRow datasetRow = new EFMatCancellationDatasetRow();

            for (int i = 0; i < trialSequence.Count; i++)
            {
                datasetRow.items.Add(new EFMatCancellationDatasetItem());
                datasetRow.items[i].letterText = trialSequence[i];
                datasetRow.items[i].imageIndex = imageIndexBag[letterToImageIndexMap[trialSequence[i]]];
            }
            
            return datasetRow;
        }
        
        /// <summary>
        /// Each number is used as an index into imageIndexBag, which lists 0 to 7 in order, so the
        /// item's image index equals the number; values outside 0 to 7 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static EFMatCancellationDatasetRow BuildTrialManual(EFMatCancellationTaskConfig.StimType stimType, List<int> trialSequence)
        {
            EFMatCancellationDatasetRow datasetRow = new EFMatCancellationDatasetRow();
            
            int dogImageIndex = 0;
            int batImageIndex = 1;
            int bagImageIndex = 2;
            int candyImageIndex = 3;
            int cupcakeImageIndex = 4;
            int pumpkinImageIndex = 5;
            int doorImageIndex = 6;
            int dollImageIndex = 7;
            
            int[] imageIndexBag = new int[] 
            { 
                dogImageIndex,
                batImageIndex,
                bagImageIndex,
                candyImageIndex,
                cupcakeImageIndex,
                pumpkinImageIndex,
                doorImageIndex,
                dollImageIndex
            };

            DepletableBag<int> typeOneTarget = new DepletableBag<int>();
            typeOneTarget.Add(imageIndexBag[dogImageIndex]);
            typeOneTarget.Add(imageIndexBag[batImageIndex]);
            
            DepletableBag<int> typeOneTrialFoil = new DepletableBag<int>();
            typeOneTrialFoil.Add(imageIndexBag[bagImageIndex]);
            typeOneTrialFoil.Add(imageIndexBag[candyImageIndex]);
            typeOneTrialFoil.Add(imageIndexBag[cupcakeImageIndex]);
            typeOneTrialFoil.Add(imageIndexBag[doorImageIndex]);
            typeOneTrialFoil.Add(imageIndexBag[dollImageIndex]);
            typeOneTrialFoil.Add(imageIndexBag[pumpkinImageIndex]);
            
            DepletableBag<int> typeOneTwoFoils = new DepletableBag<int>();
            typeOneTwoFoils.Add(imageIndexBag[bagImageIndex]);
            typeOneTwoFoils.Add(imageIndexBag[candyImageIndex]);
            typeOneTwoFoils.Add(imageIndexBag[cupcakeImageIndex]);

            DepletableBag<int> typeOneTrialOtherFoils = new DepletableBag<int>();
            typeOneTrialOtherFoils.Add(imageIndexBag[doorImageIndex]);
            typeOneTrialOtherFoils.Add(imageIndexBag[dollImageIndex]);
            typeOneTrialOtherFoils.Add(imageIndexBag[pumpkinImageIndex]);
        
            typeOneTarget.AutoRefill = true;
            typeOneTrialFoil.AutoRefill = true;
            typeOneTwoFoils.AutoRefill = true;
            typeOneTrialOtherFoils.AutoRefill = true;
            
            for (int i = 0; i < trialSequence.Count; i++)
            {
                datasetRow.items.Add(new EFMatCancellationDatasetItem());
                datasetRow.items[i].imageIndex = imageIndexBag[trialSequence[i]];
            }
            
            return datasetRow;
        }

        /// <summary>
        /// Fills one row from a slot pattern: true slots become targets and false slots
        /// non-targets. Color foils fill the first false slots from left to right, hard foils come
        /// next, and plain non-targets take the rest. With pattern TFTFFTTF, 2 color foils and 1
        /// hard foil, slots 1 and 3 are color foils, slot 4 is a hard foil and slot 7 is a plain
        /// non-target.
        /// </summary>
        public static EFMatCancellationDatasetRow BuildTrial(bool[] targetLogistics, EFMatCancellationTaskConfig.StimType stimType, int numHardFoils, int numColorFoils)
        {
            EFMatCancellationDatasetRow datasetRow = new EFMatCancellationDatasetRow();
            int foilRemaining = numHardFoils;
            int colorRemaining = numColorFoils;

            // Letter Setup
            DepletableBag<string> targetLetterBag = new DepletableBag<string>();
            targetLetterBag.Add("a");
            targetLetterBag.Add("b");
            targetLetterBag.Add("c");
            targetLetterBag.AutoRefill = true;

            // Non-target letters are drawn from this list with replacement, independently of the
            // image chosen for that slot.
            List<string> testingLetterBag = new List<string>
            {
                "d",
                "e",
                "f",
                "g",
                "h",
                "i",
                "j",
                "k",
                "l",
                "m",
                "n",
                "o",
                "p"
            };

            // Image Index Setup
            int dogImageIndex = 0;
            int catImageIndex = 1;
            int badgerImageIndex = 2;
            int batImageIndex = 3;
            int bagImageIndex = 4;
            int candyImageIndex = 5;
            int cupcakeImageIndex = 6;
            int pumpkinImageIndex = 7;

            // The indices are listed in order, so imageIndexBag[x] is x for every x from 0 to 7.
            int[] imageIndexBag = new int[] 
            { 
                dogImageIndex,
                catImageIndex,
                badgerImageIndex,
                batImageIndex,
                bagImageIndex,
                candyImageIndex,
                cupcakeImageIndex,
                pumpkinImageIndex
            };
            
            // target bags
            DepletableBag<int> targetImageIndexBag = new DepletableBag<int>();
            // In DogsAndCats rows, each target is drawn from this two-image bag instead of a fixed
            // image.
            targetImageIndexBag.Add(imageIndexBag[dogImageIndex]);
            targetImageIndexBag.Add(imageIndexBag[catImageIndex]);
            // other bags 
            DepletableBag<int> allComboImageIndexBag = new DepletableBag<int>();
            allComboImageIndexBag.Add(imageIndexBag[badgerImageIndex]);
            allComboImageIndexBag.Add(imageIndexBag[bagImageIndex]);
            allComboImageIndexBag.Add(imageIndexBag[batImageIndex]);
            allComboImageIndexBag.Add(imageIndexBag[cupcakeImageIndex]);
            allComboImageIndexBag.Add(imageIndexBag[candyImageIndex]);
            allComboImageIndexBag.Add(imageIndexBag[pumpkinImageIndex]);
            DepletableBag<int> dogNonTargetImageIndexBag = new DepletableBag<int>();
            dogNonTargetImageIndexBag.Add(imageIndexBag[badgerImageIndex]);
            dogNonTargetImageIndexBag.Add(imageIndexBag[batImageIndex]);
            dogNonTargetImageIndexBag.Add(imageIndexBag[bagImageIndex]);
            DepletableBag<int> catNonTargetImageIndexBag = new DepletableBag<int>();
            catNonTargetImageIndexBag.Add(imageIndexBag[candyImageIndex]);
            catNonTargetImageIndexBag.Add(imageIndexBag[cupcakeImageIndex]);
            catNonTargetImageIndexBag.Add(imageIndexBag[pumpkinImageIndex]);
            // color foils only 
            DepletableBag<int> dogColorBag = new DepletableBag<int>();
            dogColorBag.Add(imageIndexBag[bagImageIndex]);
            dogColorBag.Add(imageIndexBag[batImageIndex]);
            DepletableBag<int> catColorBag = new DepletableBag<int>();
            catColorBag.Add(imageIndexBag[cupcakeImageIndex]);
            catColorBag.Add(imageIndexBag[pumpkinImageIndex]);
            // hard foils only
            DepletableBag<int> hardFoilBagOnly = new DepletableBag<int>();
            hardFoilBagOnly.Add(imageIndexBag[badgerImageIndex]);
            hardFoilBagOnly.Add(imageIndexBag[candyImageIndex]);
            // color foils of both
            DepletableBag<int> mixedColorBagOnly = new DepletableBag<int>();
            mixedColorBagOnly.Add(imageIndexBag[bagImageIndex]);
            mixedColorBagOnly.Add(imageIndexBag[cupcakeImageIndex]);
            mixedColorBagOnly.Add(imageIndexBag[batImageIndex]);
            mixedColorBagOnly.Add(imageIndexBag[pumpkinImageIndex]);

            targetImageIndexBag.AutoRefill = true;
            allComboImageIndexBag.AutoRefill = true;
            dogNonTargetImageIndexBag.AutoRefill = true;
            catNonTargetImageIndexBag.AutoRefill = true;
            
            for (int i = 0; i < targetLogistics.Length; i++)
            {
                datasetRow.items.Add(new EFMatCancellationDatasetItem());
                if (targetLogistics[i] == true)
                {
                    // Dogs and Cats rows use one fixed target image, DogsAndCats draws either 0 or
                    // 1, and Letters rows show image 1 with a letter from a, b or c.
                    if (stimType == EFMatCancellationTaskConfig.StimType.Dogs)
                    {
                        datasetRow.items[i].imageIndex = imageIndexBag[dogImageIndex];
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Cats)
                    {
                        datasetRow.items[i].imageIndex = imageIndexBag[catImageIndex];
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.DogsAndCats)
                    {
                        datasetRow.items[i].imageIndex = targetImageIndexBag.PopNext();
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Letters)
                    {
                        datasetRow.items[i].imageIndex = imageIndexBag[catImageIndex];
                        datasetRow.items[i].letterText = targetLetterBag.PopNext();
                    }
                    else
                    {
                        Debug.LogError($"Unexpected stimulusType: {stimType}");
                    }

                    datasetRow.items[i].isTarget = true;
                }
                else
                {
                    // For each stimulus kind, non-target slots use up color foils first, then hard
                    // foils, then that kind's general non-target bag.
                    if (stimType == EFMatCancellationTaskConfig.StimType.Dogs)
                    {
                        if (colorRemaining > 0)
                        {
                            datasetRow.items[i].imageIndex = dogColorBag.PopNext();
                            colorRemaining--;
                        }
                        else if (foilRemaining > 0)
                        {
                            // In Dogs rows a hard foil is always image 2, while the Cats and
                            // Letters branches use image 5.
                            datasetRow.items[i].imageIndex = imageIndexBag[badgerImageIndex];
                            foilRemaining--;
                        }
                        else
                        {
                            datasetRow.items[i].imageIndex = dogNonTargetImageIndexBag.PopNext();
                        }   
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Cats)
                    {
                        if (colorRemaining > 0)
                        {
                            datasetRow.items[i].imageIndex = catColorBag.PopNext();
                            colorRemaining--;
                        }
                        else if (foilRemaining > 0)
                        {
                            datasetRow.items[i].imageIndex = imageIndexBag[candyImageIndex];
                            foilRemaining--;
                        }
                        else
                        {
                            datasetRow.items[i].imageIndex = catNonTargetImageIndexBag.PopNext();
                        }   
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.DogsAndCats)
                    {
                        if (colorRemaining > 0)
                        {
                            datasetRow.items[i].imageIndex = mixedColorBagOnly.PopNext();
                            colorRemaining--;
                        }
                        else if (foilRemaining > 0)
                        {
                            datasetRow.items[i].imageIndex = hardFoilBagOnly.PopNext();
                            foilRemaining--;
                        }
                        else
                        {
                            datasetRow.items[i].imageIndex = allComboImageIndexBag.PopNext();
                        }
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Letters)
                    {
                        // Letters rows reuse the Cats image bags and give each non-target a random
                        // letter from d to p, because Range with int arguments excludes its upper
                        // bound.
                        if (colorRemaining > 0) // color 
                        {
                            datasetRow.items[i].imageIndex = catColorBag.PopNext();
                            datasetRow.items[i].letterText = testingLetterBag[UnityEngine.Random.Range(0, testingLetterBag.Count)];
                            colorRemaining--;
                        }
                        else if (foilRemaining > 0) // hard foil
                        {
                            datasetRow.items[i].imageIndex = imageIndexBag[candyImageIndex];
                            datasetRow.items[i].letterText = testingLetterBag[UnityEngine.Random.Range(0, testingLetterBag.Count)];
                            foilRemaining--;
                        }
                        else
                        {
                            datasetRow.items[i].imageIndex = catNonTargetImageIndexBag.PopNext();
                            datasetRow.items[i].letterText = testingLetterBag[UnityEngine.Random.Range(0, testingLetterBag.Count)];
                        }   
                    }
                    else
                    {
                        Debug.LogError($"Unexpected stimulusType: {stimType}");
                    }
                    datasetRow.items[i].isTarget = false;
                }
            }
            
            return datasetRow;
        }

        /// <summary>
        /// Uses the same slot-by-slot walk as BuildTrial but without foil counts or letters.
        /// Targets get image 0 for Dogs, 1 for Cats, or a draw of 0 or 1 for DogsAndCats.
        /// Non-targets draw from 2 to 4 for Dogs, 5 to 7 for Cats and 2 to 7 for DogsAndCats, and
        /// Letters or any other kind only logs an error for that slot.
        /// </summary>
        public static EFMatCancellationDatasetRow BuildTrialLegacy(bool[] targetLogistics, EFMatCancellationTaskConfig.StimType stimType)
        {
            EFMatCancellationDatasetRow datasetRow = new EFMatCancellationDatasetRow();
            
            DepletableBag<int> targetImageIndexBag = new DepletableBag<int>();
            targetImageIndexBag.Add(0);
            targetImageIndexBag.Add(1);
            
            DepletableBag<int> allComboImageIndexBag = new DepletableBag<int>();
            allComboImageIndexBag.Add(2);
            allComboImageIndexBag.Add(3);
            allComboImageIndexBag.Add(4);
            allComboImageIndexBag.Add(5);
            allComboImageIndexBag.Add(6);
            allComboImageIndexBag.Add(7);
            
            DepletableBag<int> dogNonTargetImageIndexBag = new DepletableBag<int>();
            dogNonTargetImageIndexBag.Add(2);
            dogNonTargetImageIndexBag.Add(3);
            dogNonTargetImageIndexBag.Add(4);
            
            DepletableBag<int> catNonTargetImageIndexBag = new DepletableBag<int>();
            catNonTargetImageIndexBag.Add(5);
            catNonTargetImageIndexBag.Add(6);
            catNonTargetImageIndexBag.Add(7);

            targetImageIndexBag.AutoRefill = true;
            allComboImageIndexBag.AutoRefill = true;
            dogNonTargetImageIndexBag.AutoRefill = true;
            catNonTargetImageIndexBag.AutoRefill = true;
            
            for (int i = 0; i < targetLogistics.Length; i++)
            {
                datasetRow.items.Add(new EFMatCancellationDatasetItem());
                if (targetLogistics[i] == true)
                {
                    if (stimType == EFMatCancellationTaskConfig.StimType.Dogs)
                    {
                        datasetRow.items[i].imageIndex = 0;
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Cats)
                    {
                        datasetRow.items[i].imageIndex = 1;
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.DogsAndCats)
                    {
                        datasetRow.items[i].imageIndex = targetImageIndexBag.PopNext();
                    }
                    else
                    {
                        Debug.LogError($"Unexpected stimulusType: {stimType}");
                    }

                    datasetRow.items[i].isTarget = true;
                }
                else
                {
                    if (stimType == EFMatCancellationTaskConfig.StimType.Dogs)
                    {
                        datasetRow.items[i].imageIndex = dogNonTargetImageIndexBag.PopNext();
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.Cats)
                    {
                        datasetRow.items[i].imageIndex = catNonTargetImageIndexBag.PopNext();
                    }
                    else if (stimType == EFMatCancellationTaskConfig.StimType.DogsAndCats)
                    {
                        datasetRow.items[i].imageIndex = allComboImageIndexBag.PopNext();
                    }
                    else
                    {
                        Debug.LogError($"Unexpected stimulusType: {stimType}");
                    }

                    datasetRow.items[i].isTarget = false;
                }
            }
            
            return datasetRow;
        }

        /// <summary>
        /// random.Next(0, 100) returns 0 to 99, which is compared against running sums of the
        /// percentages. For [30,40,30], picks 0 to 29 give 0, 30 to 69 give 1 and 70 to 99 give 2.
        /// If the percentages add up to less than 100, a pick past the total falls through to 0.
        /// </summary>
        private int GetRandomListIndex(List<int> stimuliDistribution)
        {
            int pickNumber = random.Next(0, 100);
            int sum = 0;
            for (int idx = 0; idx < stimuliDistribution.Count; idx++)
            {
                sum += stimuliDistribution[idx];
                if (pickNumber < sum)
                {
                    return idx;
                }
            }
            return 0;
        }

        /// <summary>
        /// BuildTrials compares this total with numberOfStimuli when adjusting a row's counts.
        /// </summary>
        private int GetSumOfTrialTargetFoilList(int targets, int colorFoils, int hardFoils)
        {
            return targets + colorFoils + hardFoils;
        }

        /// <summary>
        /// Finds every split of numTrials rows into i, j and k rows with numTargets[0], [1] and [2]
        /// targets whose total equals nearestMiddleNumber, and adds one inner bag per split. With
        /// [3,4,5] and 10 trials the goal is 40 and the loop bounds are 13, 10 and 10. Solving 3i +
        /// 4j + 5k = 40 with i + j + k = 10 forces i = k, which gives (1,8,1), (2,6,2), (3,4,3),
        /// (4,2,4) and (5,0,5); j = 10 lies outside its bound.
        /// </summary>
        private DepletableBag<DepletableBag<int>> GenerateNumTargetsForNumTrials(bool useRandomTargets, List<int> numTargets, int numTrials)
        {
            DepletableBag<DepletableBag<int>> bagOfBags = new DepletableBag<DepletableBag<int>>();
            // The division is done before the multiply, so the average is truncated: [3,4,6] gives
            // 13 / 3 = 4, and the goal is then 4 * numTrials.
            int nearestMiddleNumber = (numTargets[0] + numTargets[1] + numTargets[2]) / numTargets.Count * numTrials;
            
            // Each loop runs, exclusive of the limit, up to the larger of numTrials and the goal
            // divided by that option's count.
            int firstTargetNeeded = numTrials > nearestMiddleNumber / numTargets[0] ? numTrials : nearestMiddleNumber / numTargets[0];
            int secondTargetNeeded = numTrials > nearestMiddleNumber / numTargets[1] ? numTrials : nearestMiddleNumber / numTargets[1];
            int thirdTargetNeeded = numTrials > nearestMiddleNumber / numTargets[2] ? numTrials : nearestMiddleNumber / numTargets[2];
            
            for (int i = 0; i < firstTargetNeeded; i++)
            {
                for (int j = 0; j < secondTargetNeeded; j++)
                {
                    for (int k = 0; k < thirdTargetNeeded; k++)
                    {
                        if (numTargets[0] * i + numTargets[1] * j + numTargets[2] * k == nearestMiddleNumber && i + j + k == numTrials)
                        {
                            DepletableBag<int> newSubBag = new DepletableBag<int>();
                            for (int l = 0; l < i; l++) 
                            {
                                // When useRandomTargets is false, every entry added in these three
                                // loops is numTargets[0], whatever the split.
                                newSubBag.Add(useRandomTargets ? numTargets[0] : numTargets[0]);
                            }
                            for (int m = 0; m < j; m++)
                            {
                                newSubBag.Add(useRandomTargets ? numTargets[1] : numTargets[0]);
                            }
                            for (int n = 0; n < k; n++)
                            {
                                newSubBag.Add(useRandomTargets ? numTargets[2] : numTargets[0]);
                            }

                            bagOfBags.Add(newSubBag);
                        }
                    }
                }
            }
            
            return bagOfBags; 
        }

        /// <summary>
        /// Returns an outer bag holding one inner bag of ten counts, which BuildTrialsLegacy takes
        /// once and then draws from for each trial. With [3,4,5], the ten counts add up to 3*3 +
        /// 4*4 + 3*5 = 40 targets.
        /// </summary>
        private DepletableBag<DepletableBag<int>> BuildFixedDistribution(List<int> numTargets, int numTrials)
        {
            // Expects the 10-trial design (3-4-5); other trial counts only produce a warning.
            if (numTrials != 10) 
            {
                UnityEngine.Debug.LogWarning($"Fixed 3-4-5 distribution expects 10 rows but got {numTrials}. Proceeding anyway.");
            }

            // numTargets list is expected to be [3,4,5]
            int first  = numTargets[0];
            int second = numTargets[1];
            int third  = numTargets[2];

            // Build the inner bag with 3 of the first, 4 of the second and 3 of the third
            DepletableBag<int> distro = new DepletableBag<int>();
            for (int i = 0; i < 3; i++) distro.Add(first);
            for (int i = 0; i < 4; i++) distro.Add(second);
            for (int i = 0; i < 3; i++) distro.Add(third);

            // Outer bag
            DepletableBag<DepletableBag<int>> outer = new DepletableBag<DepletableBag<int>>();
            outer.Add(distro);

            return outer;
        }
    }
}
