/*
 * Builds trials in rounds from the full number set of each of the four operations. Each list is
 * shuffled once. The round count is the length of the shortest list. In round i the order of the
 * operations is reshuffled and the i-th item of each list is appended. As a result, every group of
 * four consecutive trials holds one fact of each operation in random order, and no fact is used
 * twice.
 */
using System.Collections.Generic;
using RALNOFEN.Extensions;

namespace EFMatFluency
{
    public class EFMatFluencyRandomDataset : EFMatFluencyDataset
    {
        // Create a random order of trials by selecting a random item from each operation, operand1, operand2

        private List<string> _additions;
        private List<string> _subtractions;
        private List<string> _multiplications;
        private List<string> _divisions;

        private List<List<string>> _operationSets;

        private int _numberSetCount;
        
        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            LoadNumberSets();
            ShuffleNumberSets();
            SetNumberSetCount();
            CreateRandomTrials();

            Count = Trials.Count;
            return this;
        }

        private void CreateRandomTrials()
        {
            for (var i=0; i<_numberSetCount; i++)
            {
                // Reordering the list of lists changes only which operation comes first in this
                // round, not the order within any list.
                ShuffleOperationSets();
                
                for (var j=0; j<_operationSets.Count; j++)
                {
                    // Valid because i stays below the shortest list's length.
                    Trials.Add(NumberSetItemToTrial(_operationSets[j][i]));
                }
            }
        }

        private void LoadNumberSets()
        {
            _additions = new EFMatFluencyNumberSetAddition().NumberSet();
            _subtractions = new EFMatFluencyNumberSetSubtraction().NumberSet();
            _multiplications = new EFMatFluencyNumberSetMultiplication().NumberSet();
            _divisions = new EFMatFluencyNumberSetDivision().NumberSet();

            _operationSets = new List<List<string>>();

            _operationSets.Add(_additions);
            _operationSets.Add(_subtractions);
            _operationSets.Add(_multiplications);
            _operationSets.Add(_divisions);
        }
        
        private void ShuffleNumberSets()
        {
            // _operationSets holds these same list objects, so shuffling here also reorders what
            // CreateRandomTrials reads from it.
            _additions.Shuffle();
            _subtractions.Shuffle();
            _multiplications.Shuffle();
            _divisions.Shuffle();
        }

        private void ShuffleOperationSets()
        {
            _operationSets.Shuffle();
        }

        private void SetNumberSetCount()
        {
            // Starts at int.MaxValue so the first comparison always takes the addition list's
            // size. Example: if the shortest list has n items, the dataset ends with 4n trials.
            _numberSetCount = int.MaxValue;
            
            if (_additions.Count < _numberSetCount)
            {
                _numberSetCount = _additions.Count;
            }

            if (_subtractions.Count < _numberSetCount)
            {
                _numberSetCount = _subtractions.Count;
            }
            
            if (_multiplications.Count < _numberSetCount)
            {
                _numberSetCount = _multiplications.Count;
            }

            if (_divisions.Count < _numberSetCount)
            {
                _numberSetCount = _divisions.Count;
            }
            
            if (_numberSetCount == int.MaxValue)
            {
                _numberSetCount = 0;
            }
        }
    }
}
