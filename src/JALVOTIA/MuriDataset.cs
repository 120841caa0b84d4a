/*
 * Hands out a task's trials one at a time and stops when a time constraint says to end or a trial
 * count is used up. Init resets the position and the item selector. Each NextTrial call advances
 * the counter and starts the time constraint on the first call. It then checks both stop
 * conditions and lets a subclass build the item for an index, taken from the counter or from the
 * selector. A null result marks the end.
 */
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using UnityEngine;

namespace JALVOTIA {
    public abstract class JalvotiaDataset
    {



        /// <summary>
        /// Starts at -1 so that the first NextTrial advances it to 0.
        /// </summary>
        protected int _currentTrialIndex = -1;

        protected IItemSelector _selectorAlgorithm;


        protected IAlgorithimTimeConstraints _timeConstraint;

        protected bool _hasInititedTimeConstraints = false;
        protected bool _isUsingFixedTrials = false;
        protected bool _useTrialCount = false;
        protected int _trialCount = 0;





        public void Init()
        {
            //at the beginning of test or task
            _currentTrialIndex = -1;
            if (_selectorAlgorithm == null)
                return;

            _selectorAlgorithm.Initialize();
        }

        public void SetAlgorithm(IItemSelector algorithm) {
            _selectorAlgorithm = algorithm;
        }

        public void SetTimeConstraints(IAlgorithimTimeConstraints timeConstraint) {
            _timeConstraint = timeConstraint;
        }

        public void SetTrialCountConstraints(bool useTrialCount, int trialCount) {
            _useTrialCount = useTrialCount;
            _trialCount = trialCount;
        }

        protected void InitTimeConstraints()
        {
            if (!HasTimeConstraint())
                return;
            
            if (_hasInititedTimeConstraints)
                return;
            
            _hasInititedTimeConstraints = true;
            _timeConstraint.Initialize();
        }

        private bool HasTimeConstraint() {
            if (_timeConstraint == null)
                return false;

            return true;
        }


        private bool TimedOut() {
            if (!HasTimeConstraint())
                return false;

            return _timeConstraint.MustEnd;
        }

        private bool ExhaustedTrials() {
            if(!_useTrialCount)
                return false;

            // With trialCount 3, the calls for indices 0, 1 and 2 return items, and the call that
            // reaches 3 returns null.
            return _currentTrialIndex >= _trialCount;
        }

        public IJalvotiaDatasetItem NextTrial()
        {
            // The counter advances even when this call then returns null.
            _currentTrialIndex+=1;
            InitTimeConstraints();

            if(TimedOut())
                return null;

            if(ExhaustedTrials())
                return null;


            int nextIndex = (_selectorAlgorithm == null || _isUsingFixedTrials) ? _currentTrialIndex : _selectorAlgorithm.GetNextItem(); 
            return NextTrialWithIndex(nextIndex);
        }

        protected abstract IJalvotiaDatasetItem NextTrialWithIndex(int index);

    }

    public class MuriDataSource
    {
    }

    
}
