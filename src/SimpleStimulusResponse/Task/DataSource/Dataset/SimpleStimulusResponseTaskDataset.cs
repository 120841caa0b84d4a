using TaskPattern;
using System.Collections.Generic;
using SimpleStimulusResponse.Task.Timing;
using SimpleStimulusResponse.Task.DataSource.ResponseData;
using RALNOFEN.Parameters;
using UnityEngine;
using System.Linq;
using Algorithm.IndexSelector;
using Algorithm.AdaptiveDifficultyAlgorithm;
using System;
using SimpleStimulusResponse.PART.StageInfoOptions.TaskTimeConstraintOptions;
using SimpleStimulusResponse.PART.TerminationControl;

namespace SimpleStimulusResponse.Task.DataSource.Dataset {
    /// <summary>
    /// Groups trials by difficulty and gives each group its own index selector. The adaptive
    /// algorithm's difficulty chooses which group the next trial is drawn from.
    /// </summary>
    public class SimpleStimulusResponseTaskDataset : ITaskDataset{
        protected const int TrialTerminationIndex = -1;
        protected SimpleStimulusResponseTaskTrialEvaluator _evaluator;
        protected readonly SimpleStimulusResponseDatasetConfig _config;
        protected List<List<SimpleStimulusResponseTaskDatasetItem>> TrialsByDifficulty;
        protected ISimpleStimulusResponseTerminationControl _terminationControl;
        protected IAdaptiveDifficultyAlgorithm _trialAdaptiveDifficultyAlgorithm;
        protected List<IIndexSelector> _trailSelectorsByDifficulty;
        protected List<IEnumerator<int>> _selectorEnumeratorByDifficulty;
        private bool _hasInitiatedTimeConstraints;

        public List<SimpleStimulusResponseTaskDatasetItem> Trials { get; protected set; }
        /// <summary>
        /// 0 when Trials was never created.
        /// </summary>
        public int Count => Trials?.Count ?? 0;

        /// <summary>
        /// Order matters: trials must exist before grouping, and groups before selectors.
        /// CreateTrials is virtual and runs here, so subclasses must fill Trials in it. The base
        /// version leaves Trials null, and grouping then throws on Trials.Count.
        /// </summary>
        public SimpleStimulusResponseTaskDataset(SimpleStimulusResponseDatasetConfig config) {
            _config = config;
            CreateTrials();
            DistributeTrialsByDifficulty();
            CreateIndexSelectors();
        }

        public SimpleStimulusResponseTaskTrialEvaluator Evaluator =>
            _evaluator ?? (_evaluator = new SimpleStimulusResponseTaskTrialEvaluator());

        public virtual SimpleStimulusResponseTaskDataset CreateTrials() {
            return this;
        }

        /// <summary>
        /// Returns null to end the run: on timeout, when the adaptive algorithm rejects a result,
        /// or when a group runs out under trial-count termination. On the first call the algorithm
        /// is only initialized, so previousTrialCorrect is ignored.
        /// </summary>
        public virtual SimpleStimulusResponseTaskDatasetItem NextTrial(bool previousTrialCorrect) {
            // Set the termination control
            if (_terminationControl == null) {
                _terminationControl = _config.TerminationControl;
            }

            // Start the time constraints on the first trial
            if (HasTimeConstraint() && !_hasInitiatedTimeConstraints) {
                InitTimeConstraints();
            }
            // Check if we're timed out and terminate the assessment if we are
            else if (HasTimeConstraint() && TimedOut()) {
                return null; // Terminate the trial         
            }

            // Check Adaptive Difficulty Algorithm
            if (_trialAdaptiveDifficultyAlgorithm == null) {
                _trialAdaptiveDifficultyAlgorithm = _config.AdaptiveDifficultyAlgorithm;
                _trialAdaptiveDifficultyAlgorithm.Initialize();
            }
            else if (!_trialAdaptiveDifficultyAlgorithm.SubmitTrialResult(previousTrialCorrect)) {
                return null;
            }

            // Retrieve the difficulty and correlated enumerator for the current trial
            var difficultyLevel = _trialAdaptiveDifficultyAlgorithm.Difficulty;
            var trialIndex = AdvanceEnumerator(difficultyLevel);
            return GetTrial(difficultyLevel, trialIndex);
        }


        /**
         * Distributes the list of trials into multiple lists based on difficulty
         */
        private void DistributeTrialsByDifficulty(){
            TrialsByDifficulty = new List<List<SimpleStimulusResponseTaskDatasetItem>>();
            for (int i = 0; i < Trials.Count; i++) {
                SimpleStimulusResponseTaskDatasetItem trial = Trials[i];
                // For example, difficulty 3 goes to index 2, and the lists for indexes 0 and 1 are
                // created empty if needed.
                int listIndex = trial.difficulty - 1;
                while (TrialsByDifficulty.Count <= listIndex) {
                    TrialsByDifficulty.Add(new List<SimpleStimulusResponseTaskDatasetItem>());
                }
                TrialsByDifficulty[listIndex].Add(trial);
            }


            // Trim out all empty lists
            TrialsByDifficulty = TrialsByDifficulty.Where(list => {
                return list.Count > 0;
            }).ToList();
        }

        /**
         * Creates an index selector and its enumerator for each difficulty list
         */
        private void CreateIndexSelectors() {
            _trailSelectorsByDifficulty = new List<IIndexSelector>();
            _selectorEnumeratorByDifficulty = new List<IEnumerator<int>>();

            // selectorIndex holds the group count. Each group gets its own clone, so groups
            // advance independently.
            for (int  selectorIndex = TrialsByDifficulty.Count, i = 0; i < selectorIndex; i++) {
                IIndexSelector selector = _config.ProgressionAlgorithm.Clone();
                selector.Initialize(TrialsByDifficulty[i].Count);
                _trailSelectorsByDifficulty.Add(selector);
                _selectorEnumeratorByDifficulty.Add(selector.GetEnumerator());
            }
        }

        /**
         * Resets the enumerator returned for a trial according to the given difficulty level
         */
        private IEnumerator<int> ResetEnumerator(int difficultyLevel) {
            // Replaces the selector and its enumerator together so the pair stays in step.
            int listIndex = difficultyLevel - 1;
            IIndexSelector selector = _config.ProgressionAlgorithm.Clone();
            selector.Initialize(TrialsByDifficulty[listIndex].Count);
            IEnumerator<int> enumerator = selector.GetEnumerator();
            _trailSelectorsByDifficulty[listIndex] = selector;
            _selectorEnumeratorByDifficulty[listIndex] = enumerator;
            return enumerator;
        }

        /**
         * Moves the enumerator 
         */
        private int AdvanceEnumerator(int difficultyLevel) {
            IEnumerator<int> enumerator = _selectorEnumeratorByDifficulty[difficultyLevel - 1];

            // Verify that we have a next item available in the enumerator
            if (!enumerator.MoveNext()) {
                // No more trials in the enumerator for this selector, check termination control
                if (_terminationControl is SimpleStimulusResponseTrialCountTerminationControl || _terminationControl is SimpleStimulusResponseBothTerminationControl) {
                    // Terminate the whole trial
                    return TrialTerminationIndex;
                }
                else {
                    // Reset the enumerator list and try to move the next item into our new enumerator
                    enumerator = ResetEnumerator(difficultyLevel);

                    // If for whatever reason we couldn't retrieve a next trial, stop the trial
                    if (!enumerator.MoveNext()) {
                        // Reached only when a fresh selector yields no index at all.
                        throw new Exception("Failed to move to the first trial in the list.");
                    }
                }
            }

            // Retrieve a trial based on the difficulty level
            return enumerator.Current;
        }

        /**
         * Returns the trial specified by the selector index
         */
        private SimpleStimulusResponseTaskDatasetItem GetTrial(int difficultyLevel, int trialIndex) {
            // The -1 sentinel from AdvanceEnumerator ends the run with a null trial.
            if (trialIndex == TrialTerminationIndex) {
                return null;
            }
            return TrialsByDifficulty[difficultyLevel - 1][trialIndex];
        }

        private bool HasTimeConstraint() {
            // Null options are treated the same as an explicit no-constraint option.
            if (_config.TimeConstraintOptions is SimpleStimulusResponseNoTaskTimeConstraint || _config.TimeConstraintOptions == null) {
                return false;
            }
            return true;
        }

        private void InitTimeConstraints() {
            if (!HasTimeConstraint()) {
                return;
            }

            // Ensure that we only `Initialize` the trial options once
            if (_hasInitiatedTimeConstraints) {
                return;
            }
            else {
                _hasInitiatedTimeConstraints = true;
            }

            // Give config to trialTimer
            _config.TimeConstraintOptions.SetConfig(new SimpleStimulusResponseTaskTimeConstraintOptionsConfig() {
                assessmentTimer = _config.AssessmentTimer,
            });

            // Time to start the clock now
            _config.TimeConstraintOptions.Initialize();
        }

        /// <summary>
        /// The options must derive from SimpleStimulusResponseTaskTimeConstraintOptionsBase, or
        /// this cast throws.
        /// </summary>
        private bool TimedOut() {
            // Now handle the time constraints
            return ((SimpleStimulusResponseTaskTimeConstraintOptionsBase) _config.TimeConstraintOptions).CanEnd();
        }
    }

    /// <summary>
    /// One trial. presentationTypes may be null when the trial is shown only through sequenceItems.
    /// difficulty is always 1 or more.
    /// </summary>
    public class SimpleStimulusResponseTaskDatasetItem {
        /* Presentations */
        public List<string> presentationTypes;
        public string presentationID;

        /* Sequence */
        public bool isSequenced;
        public List<SequenceItem> sequenceItems;

        /* Others */
        public List<ISimpleStimulusResponseResponseData> responseData;
        public int difficulty;
    }
}
