/*
 * Serves trials from two sub-datasets in turn, moving from the first to the second once
 * durationPerSet has passed on the Epoch.Time clock. CreateTrials(bool) builds a fixed and a
 * random dataset, records which one comes first, and sets Count to their combined size. Each
 * TrialAtIndex call checks the clock through SwitchSet and then hands out the current set's items
 * in order from an internal counter. Index 0 restarts the timer and the first set. After the
 * second expiry the call returns null.
 */
using RALNOFEN.Utility;

namespace EFMatFluency
{
    public class EFMatFluencyCombinedDataset : EFMatFluencyDataset
    {
        /// <summary>
        /// Compared against differences of Epoch.Time; the data source overwrites it with the
        /// configured duration times 1000.
        /// </summary>
        public double durationPerSet = (double)5 * 1000;
        
        private EFMatFluencyDataset _wjDataset;
        private EFMatFluencyDataset _randomDataset;
        private bool _randomFirst;
        private EFMatFluencyDataset _currDataset;
        private double _startTime;
        private int _trialIndex;
        private int _switchCount;

        public EFMatFluencyDataset CreateTrials(bool randomFirst)
        {
            _wjDataset = new EFMatFluencyFixedDataset().CreateTrials();
            _randomDataset = new EFMatFluencyRandomDataset().CreateTrials();

            _randomFirst = randomFirst;

            SetFirstSet();

            Count = _wjDataset.Count + _randomDataset.Count;

            return this;
        }

        public override EFMatFluencyDataset CreateTrials()
        {
            // Default to random first
            return CreateTrials(true);
        }

        public override EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            if (index == 0)
            {
                // Reset to first set for a new round
                SetFirstSet();
            }

            SwitchSet();
            // A first expiry moves to the second set and a second expiry ends the round, so the
            // count reaching 2 means both periods are used up.
            if (_switchCount > 1)
            {
                // only allow two rounds
                return null;
            }

            // The caller's index is replaced by the internal counter, so each call takes the next
            // item of the current set whatever index was passed.
            index = _trialIndex;
            _trialIndex++;

            return _currDataset.TrialAtIndex(index);
        }

        private void SetFirstSet()
        {
            _startTime = Epoch.Time;
            _currDataset = _randomFirst ? _randomDataset : _wjDataset;
            _trialIndex = 0;
            _switchCount = 0;
        }

        public void SwitchSet()
        {
            if ((Epoch.Time - _startTime) < durationPerSet)
            {
                return;
            }

            _startTime = Epoch.Time;
            _trialIndex = 0;
            // Always the second set, so later expiries do not alternate back to the first; they
            // only raise the switch count.
            _currDataset = _randomFirst ? _wjDataset : _randomDataset;
            _switchCount++;
        }
    }
}
