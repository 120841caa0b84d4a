/*
 * Plain counters and measures for one run, filled by MuriMultiAccumulator and read by
 * MuriMultiSummaryLogger.
 */
using UnityEngine;
using TaskPattern;
using EFMat;

namespace MuriMulti
{
    public class MuriMultiAccumulatorOutput : EFMatAccumulatorOutput
    {
        /// <summary>
        /// Correct, incorrect and no-response counts each come from a separate case and add up to
        /// totalTrials.
        /// </summary>
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;

        public double minValueLog;
        public double maxValueLog;
        public double valueRange;
        public double averageAbsoluteError;
        public double averageDifference;
    }
}
