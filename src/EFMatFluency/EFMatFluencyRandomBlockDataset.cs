/*
 * Builds a trial list in blocks so that items from every number set are spread evenly through the
 * run. Each set is first shuffled in place. Block i then takes positions i·k to i·k+k−1 from every
 * set, shuffles them together and appends them. The block size k comes from the caller and is
 * capped at the shortest set's size; the block count is the shortest size divided by k. Items past
 * blockCount·k in each set are therefore never used. Every CreateTrials overload leads to the
 * list-of-lists version. The operation-symbol overload needs Configure first, because
 * LoadNumberSets reads _config.numberSet.
 */
using System.Collections.Generic;
using RALNOFEN.Extensions;

namespace EFMatFluency
{
    public class EFMatFluencyRandomBlockDataset : EFMatFluencyDataset
    {
        // Create a random order of trials by selecting a block of sets from each operation, set1 x operand1, set1 x operand2, set2 x operand1, ...

        private EFMatFluencyRandomBlockDatasetConfig _config;
        
        private List<List<string>> _numberSets;
        private int _blockCount;
        private int _setMembersPerBlock;

        public void Configure(EFMatFluencyRandomBlockDatasetConfig config)
        {
            _config = config;
        }
        
        public override EFMatFluencyDataset CreateTrials()
        {
            // With k = 1, each block holds one item from every set in shuffled order.
            return CreateTrials(1);
        }
        
        public EFMatFluencyDataset CreateTrials(int setMembersPerBlock)
        {
            // Uses all four operations: addition, subtraction, multiplication and division.
            return CreateTrials(setMembersPerBlock, new List<string>() { "+", "-", "x", "÷" });
        }
        
        public EFMatFluencyDataset CreateTrials(int setMembersPerBlock, List<string> includedOperations)
        {
            // Depends on _config being set through Configure, since LoadNumberSets reads its
            // numberSet.
            return CreateTrials(setMembersPerBlock, LoadNumberSets(includedOperations));
        }

        /// <summary>
        /// Trials is replaced on each call. The passed lists are shuffled in place, so callers see
        /// their lists reordered afterwards.
        /// </summary>
        public EFMatFluencyDataset CreateTrials(int setMembersPerBlock, List<List<string>> numberSets)
        {
            Trials = new List<EFMatFluencyDatasetItem>();
            _setMembersPerBlock = setMembersPerBlock;
            _numberSets = numberSets;

            // Shuffling must come first so each block draws random members. SetBlockCount must run
            // before CreateRandomTrials because it sets _blockCount and may shrink
            // _setMembersPerBlock.
            ShuffleNumberSets();
            SetBlockCount();
            CreateRandomTrials();
            
            Count = Trials.Count;
            return this;
        }

        private void CreateRandomTrials()
        {
            for (var i=0; i<_blockCount; i++)
            {
                // Example with k = 5: block 2 takes positions 10 to 14 from every set.
                var blockStart = i * _setMembersPerBlock;
                var blockEnd = blockStart + _setMembersPerBlock;

                var block = new List<string>();
                for (var b=blockStart; b<blockEnd; b++)
                {
                    foreach (var numberSet in _numberSets)
                    {
                        if (b < numberSet.Count)
                        {
                            block.Add(numberSet[b]);
                        }
                    }
                }
                
                // Mixes the block so items from different sets are not grouped by set inside it.
                block.Shuffle();
            
                foreach (var item in block)
                {
                    Trials.Add(NumberSetItemToTrial(item));
                }
            }
        }

        /// <summary>
        /// Picks the variant by _config.numberSet exactly as the data source does. Lists are added
        /// in the fixed order +, -, x, ÷ whatever the order of includedOperations, and unrecognised
        /// symbols are ignored.
        /// </summary>
        private List<List<string>> LoadNumberSets(List<string> includedOperations)
        {
            var numberSets = new List<List<string>>();

            if (includedOperations.Contains("+"))
            {
                if (_config.numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet1());
                }
                else if (_config.numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet());
                }
            }

            if (includedOperations.Contains("-"))
            {
                if (_config.numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet1());
                }
                else if (_config.numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet());
                }
            }

            if (includedOperations.Contains("x"))
            {
                if (_config.numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet1());
                }
                else if (_config.numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet());
                }
            }

            if (includedOperations.Contains("÷"))
            {
                if (_config.numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet1());
                }
                else if (_config.numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet());
                }
            }

            return numberSets;
        }

        private void ShuffleNumberSets()
        {
            foreach (var numberSet in _numberSets)
            {
                // Shuffle reorders each list in place, which changes the caller's lists.
                numberSet.Shuffle();
            }
        }

        private void SetBlockCount()
        {
            var minSetCount = int.MaxValue;
            foreach (var numberSet in _numberSets)
            {
                if (numberSet.Count < minSetCount)
                {
                    minSetCount = numberSet.Count;
                }
            }

            // With no sets the minimum stays int.MaxValue; mapping it to 0 forces a zero block
            // size and an empty trial list.
            if (minSetCount == int.MaxValue)
            {
                minSetCount = 0;
            }

            // Capping k at the shortest set lets a non-empty collection of sets still produce at
            // least one block.
            if (_setMembersPerBlock > minSetCount)
            {
                _setMembersPerBlock = minSetCount;
            }

            if (_setMembersPerBlock != 0)
            {
                // Example: sets of 121 and 62 with k = 5 give a minimum of 62 and 12 blocks. That
                // uses 60 items from each set, giving 120 trials in blocks of 10.
                _blockCount = minSetCount / _setMembersPerBlock;
            }
            else
            {
                // Reached when the shortest set is empty or there are no sets, leaving no blocks.
                UnityEngine.Debug.Log("blockCount == 0");
                _blockCount = 0;
            }
        }
    }
}
