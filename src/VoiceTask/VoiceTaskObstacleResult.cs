/*
 * Read-only outcome of one trial: the selected value (-1 after a timeout), whether it was correct,
 * and whether it timed out.
 */
namespace VoiceTask
{
    public class VoiceTaskObstacleResult
    {
        public int SelectedValue { get; private set; }
        public bool IsCorrect { get; private set; }

        public bool TimedOut { get; private set; }

        public VoiceTaskObstacleResult(int selectedValue, bool isCorrect, bool timedOut)
        {
            SelectedValue = selectedValue;
            IsCorrect = isCorrect;
            TimedOut = timedOut;
        }
    }
}
