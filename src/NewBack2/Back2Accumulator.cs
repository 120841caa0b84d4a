using EFMat;
using TaskPattern;
using UnityEngine;

namespace NewBack2
{
	/// <summary>
	/// Adds the task's extra summary columns on its first call.
	/// </summary>
	public class Back2Accumulator : EFMatAccumulator
	{
        public void SetTaskConfig(Back2TaskConfig config)
        {
#pragma warning disable CS0252
            int currentNumTrials = stats[Back2ColumnNames.NUM_UNIQUE_TRIALS].IntValue();
#pragma warning restore CS0252
            // Zero unique trials marks the first call; the columns are added only then.
            if (currentNumTrials == 0)
            {
                // this is the first trial
                
                // EFMatAccumulator.stats does not have these columns by default, so we manually add them here for convenience
                stats.Add(Back2ColumnNames.NUM_UNIQUE_TRIALS);
                stats.Add(Back2ColumnNames.AVERAGE_RT_CORRECT);

                // If trial count differs from item count, NUM_TRIALS becomes the trial count. For
                // example, 20 items and 24 trials store 24.
                int numberOfItems = config.dataset.GetList().Count;
                int experimentLength = config.GetTrialCount();
                if (numberOfItems != experimentLength)
                {
                    // this means that there are extra trials (i.e., remedials)
                    SetStatValue(Back2ColumnNames.NUM_TRIALS, experimentLength);
                }

                // Correct-answer RT average starts at 0.
                SetStatValue(Back2ColumnNames.AVERAGE_RT_CORRECT, 0);
            }
        }

        private int numCorrect;

        /// <summary>
        /// Counts the trial and takes a correct answer's reaction time into the running average;
        /// a correct timeout (an item that expects no answer) has no reaction time.
        /// </summary>
        protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            Back2TaskTrialResult result = taskTrialResult as Back2TaskTrialResult;
            SetStatValue(Back2ColumnNames.NUM_UNIQUE_TRIALS, stats[Back2ColumnNames.NUM_UNIQUE_TRIALS].IntValue() + 1);
            if (result.isCorrect && !result.timedOut)
            {
                double average = stats[Back2ColumnNames.AVERAGE_RT_CORRECT].AsNumber;
                double reactionTime = result.responseTime - result.responseStartTime;
                numCorrect++;
                SetStatValue(Back2ColumnNames.AVERAGE_RT_CORRECT, average + (reactionTime - average) / numCorrect);
            }
        }
    }
}
