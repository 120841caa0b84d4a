using CoreNBack;
using DorbeDex.Assessments.Enumerators;
using LightJson;

namespace DorbeDex
{
    /// <summary>
    /// The CoreNBack trial log of the n-back game, with each gem's stimulus type and the answer as
    /// the game names it: a target collected (TruePositive) or passed (FalseNegative), another gem
    /// collected (FalsePositive, a false alarm) or passed (TrueNegative).
    /// </summary>
    public class RecollectNBackGamifiedTrialLogger : CoreNBackTrialLogger
    {
        protected override void AddFields(JsonObject entry, CoreNBackTaskTrialResult result)
        {
            bool target = result.item.trialType == CoreNBackTrialType.Target;
            ResponseType response = target
                ? (result.pressed ? ResponseType.TruePositive : ResponseType.FalseNegative)
                : (result.pressed ? ResponseType.FalsePositive : ResponseType.TrueNegative);
            entry.Add("StimulusType", RecollectNBackGamifiedResponseViewAdapter.StimulusTypeOf(result.item.trialType).ToString());
            entry.Add("ResponseType", response.ToString());
        }
    }
}
