using JALVOTIA.Core;

namespace NewBack2
{
    /// <summary>
    /// An answer is correct when it is the item's correct response; a timeout (-1) is correct for
    /// items that expect no answer.
    /// </summary>
    public class Back2TrialEvaluator : ICoreScenarioEvaluator
    {
        public bool Evaluate(CoreScenario scenario, int selectedValue)
        {
            return selectedValue == ((Back2Scenario)scenario).correctResponse;
        }
    }
}
