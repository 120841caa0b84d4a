/*
 * Holds the end-of-task totals. The accumulator in this code writes only the four int counters,
 * and the summary logger reads just those counts. The double fields are not written by the
 * accumulator here.
 */
namespace NewMuriStarter {
public class MuriStarterAccumulatorOutput : EFMat.EFMatAccumulatorOutput {
    public int totalCorrect;
    public int totalIncorrect;
    public int totalNoResponse;
    public int totalTrials;

    public double minValueLog;
    public double maxValueLog;
    public double valueRange;
    public double averageAbsoluteError;
    public double averageDifference;

    public double timeStarted;
    public double timeFinished;
}
}
