using SimpleStimulusResponse.Task.ItemConfigurator;
using TaskPattern;

namespace SimpleStimulusResponse.Task.DataSource.Dataset {
    /// <summary>
    /// Scores a trial: the answer chosen is correct when its response data says so. An index
    /// outside the prepared answers (-1 for none) is wrong.
    /// </summary>
    public class SimpleStimulusResponseTaskTrialEvaluator : ITrialEvaluator {
        public bool Evaluate(SimpleStimulusResponseTaskItemConfigurator itemConfigurator, int selected) {
            var responseData = itemConfigurator?.PreparedResponseData;
            if (responseData == null || selected < 0 || selected >= responseData.Count) {
                return false;
            }

            return responseData[selected].IsCorrect;
        }
    }
}
