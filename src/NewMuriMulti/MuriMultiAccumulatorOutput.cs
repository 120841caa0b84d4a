/*
 * Holds task-level counters; the accumulator fills the four counts, and MuriMultiSummaryLogger
 * writes them out.
 */
using EFMat;

namespace NewMuriMulti
{
    public class MuriMultiAccumulatorOutput: EFMatAccumulatorOutput
    {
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
