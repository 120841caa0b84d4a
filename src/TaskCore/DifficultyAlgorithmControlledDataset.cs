/*
 * Produces trials one at a time, either from a preset queue or from an adaptive difficulty
 * algorithm that is fed each previous result. NextTrial returns null to signal the end. That
 * happens when the queue empties, when the algorithm declines the result, or when the pluggable
 * termination rule fires. The three termination classes below cover never stopping early, stopping
 * at a fixed error count, and stopping at an error count only once a minimum number of trials has
 * been handed out.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;
using LightJson;


namespace TaskCore
{
    public abstract partial class DifficultyAlgorithmControlledDataset<DatasetItemType>
    where DatasetItemType : class
    {
        public IAdaptiveDifficultyAlgorithm Algorithm { get; private set; }
        public IDifficultyAlgorithmAdditionalTermination AdditionalTermination { get; private set; }

        /// <summary>
        /// When non-null, this queue replaces the algorithm entirely, and an empty queue returns
        /// null.
        /// </summary>
        protected Queue<DatasetItemType> _customTrials;

        private bool firstTrialDone = false;

        private bool algorithmInitialized = false;
        private int trialErrorCount = 0;
        /// <summary>
        /// Number of trials generated so far; the termination check sees it before the increment.
        /// </summary>
        private int trialIndex = 0;

        private readonly JsonValue serializedState;

        public DifficultyAlgorithmControlledDataset(IAdaptiveDifficultyAlgorithm algorithm, IDifficultyAlgorithmAdditionalTermination additionalTermination = null, JsonValue serializedState = new JsonValue())
        {
            // A null algorithm throws, while a null termination falls back to never terminating
            // early.
            Algorithm = algorithm ?? throw new System.ArgumentNullException(nameof(algorithm));
            AdditionalTermination = additionalTermination == null ? new DifficultyAlgorithmNoAdditionalTermination() : additionalTermination;
            this.serializedState = serializedState;
        }

        public DatasetItemType NextTrial(bool previousTrialCorrect)
        {
            if (_customTrials != null)
            {
                if (_customTrials.Count == 0)
                {
                    return null;
                }

                return _customTrials.Dequeue();
            }

            InitializeAlgorithm();

            // On the first call previousTrialCorrect is ignored, since no trial has been answered
            // yet.
            if (firstTrialDone)
            {
                if (!previousTrialCorrect)
                {
                    trialErrorCount++;
                }
                if (!Algorithm.SubmitTrialResult(previousTrialCorrect))
                {
                    return null;
                }
                // Example with TerminateAfterXErrors set to 3: after the third wrong answer
                // trialErrorCount is 3 and null is returned, even if the algorithm would go on.
                if (AdditionalTermination.ShouldTerminate(trialErrorCount, trialIndex))
                {
                    return null;
                }
            }
            else
            {
                firstTrialDone = true;
            }
            trialIndex++;
            // Difficulty is read after the latest result has been submitted to the algorithm.
            return GenerateNextTrial(Algorithm.Difficulty);
        }

        protected abstract DatasetItemType GenerateNextTrial(int difficultyLevel);
    }

    // Additional termination options

    [PropertyChoiceTitle("No Additional Termination")]
    public class DifficultyAlgorithmNoAdditionalTermination : CommonPropertyGroup, IDifficultyAlgorithmAdditionalTermination
    {
        public bool ShouldTerminate(int numErrors, int totalTrials)
        {
            return false;
        }
    }

    [PropertyChoiceTitle("Terminate After X Errors")]
    [IntFieldDisplay("MaxErrorsAllowed", "Max Errors Allowed", 3, 1)]
    public class DifficultyAlgorithmTerminateAfterXErrors : CommonPropertyGroup, IDifficultyAlgorithmAdditionalTermination
    {
        [DisplayInputField("MaxErrorsAllowed")]
        public int MaxErrorsAllowed { get; set; }

        public bool ShouldTerminate(int numErrors, int totalTrials)
        {
            return numErrors >= MaxErrorsAllowed;
        }
    }

    /// <summary>
    /// Example with MaxErrorsAllowed 3 and MinTrialsRequired 10: three errors within the first five
    /// trials do not stop the run. The check first passes once ten trials have been handed out.
    /// </summary>
    [PropertyChoiceTitle("Terminate After X Errors With Min Trials")]
    [IntFieldDisplay("MaxErrorsAllowed", "Max Errors Allowed", 3, 1)]
    [IntFieldDisplay("MinTrialsRequired", "Min Trials", 10, 1)]
    public class DifficultyAlgorithmTerminateAfterXErrorsWithMinTrials : CommonPropertyGroup, IDifficultyAlgorithmAdditionalTermination
    {
        [DisplayInputField("MaxErrorsAllowed")]
        public int MaxErrorsAllowed { get; set; }

        [DisplayInputField("MinTrialsRequired")]
        public int MinTrialsRequired { get; set; }

        public bool ShouldTerminate(int numErrors, int totalTrials)
        {
            return totalTrials >= MinTrialsRequired && numErrors >= MaxErrorsAllowed;
        }
    }
}
