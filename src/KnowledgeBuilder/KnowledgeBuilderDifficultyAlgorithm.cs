/*
 * Adaptive difficulty over rounds of answers. SetResult counts each answer; once a round holds
 * SequenceLength answers and more rounds remain, CheckCorrectTotal raises, lowers or keeps the
 * difficulty based on the round's fraction correct, and the next round starts from zero. IsDone
 * becomes true when the last round is full, and GetValue snapshots the counters for callers.
 * Initialize must be called before anything else.
 */
using UnityEngine;

using KBGeneralTask.Algorithm;

namespace KnowledgeBuilder
{
    public class KBDifficultyAlgorithm : IGeneralAlgorithm
    {
        protected KBDifficultyAlgorithmConfig _config;
        /// <summary>
        /// Answers given in the current round, from 0 up to SequenceLength.
        /// </summary>
        protected int _sequenceIndex = 0;
        /// <summary>
        /// Round number starting at 1; it is incremented only while it is below TotalTrials.
        /// </summary>
        protected int _trialIndex = 1;
        protected int _correctAnswers = 0;
        /// <summary>
        /// True only right after a SetResult call that closed a round; it is reported as TrialDone.
        /// </summary>
        protected bool _nextTrial;

        /// <summary>
        /// Difficulty starts at level 1 and has no upper limit.
        /// </summary>
        protected int _roundDifficultyIndex = 1;
        protected int _previousRoundDifficultyIndex = 1;
        protected int _percentCorrect;

        public IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config)
        {
            _config = config as KBDifficultyAlgorithmConfig;
            return this;
        }

        public bool IsDone()
        {
            // Done when there is no config, or when the round is full and no further round is
            // allowed. Example: with SequenceLength 5 and TotalTrials 3, after the fifth answer of
            // round 3 NextTrial is false and IsDone is true.
            return _config == null ||
            ((_sequenceIndex >= _config.SequenceLength) && !(_trialIndex < _config.TotalTrials));
        }

        public bool NextTrial()
        {
            return (_sequenceIndex >= _config.SequenceLength) && (_trialIndex < _config.TotalTrials);
        }

        public void SetResult(IGeneralAlgorithmResult result = null)
        {
            // The result must be a non-null KBDifficultyAlgorithmResult, since isCorrect is read
            // directly.
            KBDifficultyAlgorithmResult r = result as KBDifficultyAlgorithmResult;

            if (r.isCorrect)
            {
                _correctAnswers += 1;
            }

            _sequenceIndex += 1;
            // Cleared on every call so that TrialDone is true only immediately after a round ends.
            _nextTrial = false;

            if (NextTrial())
            {
                _nextTrial = true;

                // The old level is saved before updating so callers can compare the two across
                // rounds.
                _previousRoundDifficultyIndex = _roundDifficultyIndex;
                _roundDifficultyIndex = CheckCorrectTotal(_correctAnswers, _sequenceIndex, _roundDifficultyIndex);

                _trialIndex += 1;
                // Counters reset only when a new round starts; the final round keeps its full
                // count, which is what IsDone tests.
                _sequenceIndex = 0;
                _correctAnswers = 0;
            }
        }

        private int CheckCorrectTotal(int correctAnswers, int sequenceIndex, int difficultyIndex)
        {
            // Multiplying by 1.0 forces double division; 4 correct of 5 gives 0.8.
            double percentageCorrect = correctAnswers / (1.0 * sequenceIndex);

            // Thresholds are fractions. With PassThreshold 0.8 and 4 of 5 correct, level 2 becomes
            // 3; with FailThreshold 0.4 and 1 of 5, level 2 becomes 1, but level 1 stays at 1.
            // Every branch stores a truncated whole percent, so 1 of 2 stores 50.
            if (percentageCorrect >= _config.PassThreshold)
            {
                _percentCorrect = (int)(percentageCorrect * 100.0);
                return difficultyIndex += 1;
            }
            else if (percentageCorrect < _config.FailThreshold && difficultyIndex != 1)
            {
                _percentCorrect = (int)(percentageCorrect * 100.0);
                return difficultyIndex -= 1;
            }
            else
            {
                _percentCorrect = (int)(percentageCorrect * 100.0);
                return difficultyIndex;
            }
        }
        public IGeneralAlgorithmValue GetValue()
        {
            // DifficultyIndex is the level for the next round, TrialDone is the round-ended flag
            // and SetDone is IsDone().
            return new KBDifficultyAlgorithmValue(_sequenceIndex, _trialIndex, _config.TotalTrials, _roundDifficultyIndex, _previousRoundDifficultyIndex, _percentCorrect, _nextTrial, IsDone());
        }

        public IGeneralAlgorithmValue GetPropertiesAsValue()
        {
            return null;
        }
    }


    public class KBDifficultyAlgorithmConfig : IGeneralAlgorithmConfig
    {
        public KBDifficultyAlgorithmConfig(int sequenceLength, int totalTrials, double passThreshold, double failThreshold)
        {
            SequenceLength = sequenceLength;
            TotalTrials = totalTrials;
            PassThreshold = passThreshold;
            FailThreshold = failThreshold;
        }

        public int SequenceLength { get; private set; }
        public int TotalTrials { get; private set; }
        public double PassThreshold { get; private set; }
        public double FailThreshold { get; private set; }
    }

    public class KBDifficultyAlgorithmResult : IGeneralAlgorithmResult
    {
        public int selectedNumber;
        public bool isCorrect;
    }


    public class KBDifficultyAlgorithmValue : IGeneralAlgorithmValue
    {
        public KBDifficultyAlgorithmValue(int sequenceIndex, int trialIndex, int maxTrialIndex, int difficultyIndex, int previousDifficultyIndex, int percentCorrect, bool trialDone, bool setDone)
        {
            SequenceIndex = sequenceIndex;
            TrialIndex = trialIndex;
            MaxTrialIndex = maxTrialIndex;
            DifficultyIndex = difficultyIndex;
            PreviousDifficultyIndex = previousDifficultyIndex;
            PercentCorrect = percentCorrect;
            TrialDone = trialDone;
            SetDone = setDone;
        }

        public int SequenceIndex { get; private set; }
        public int TrialIndex { get; private set; }
        public int MaxTrialIndex { get; private set; }
        public int DifficultyIndex { get; private set; }
        public int PreviousDifficultyIndex { get; private set; }
        public int PercentCorrect { get; private set; }
        public bool TrialDone { get; private set; }
        public bool SetDone { get; private set; }
    }

}
