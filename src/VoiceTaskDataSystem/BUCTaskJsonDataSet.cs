using LightJson;
using Stimuli.BUCWords;

namespace _TelmeMexCore.VoiceTaskDataSystem
{
    /// <summary>
    /// The datasets of the BUC word module, read through BUCWordsLibrary. The module has no word
    /// timings: its recordings are single words.
    /// </summary>
    public class BUCTaskJsonDataSet : VoiceTaskJsonDataSet
    {
        public BUCTaskJsonDataSet(JsonValue trialDataset) : base(trialDataset, false)
        {
        }

        protected override string GetTrialJson() => BUCWordsLibrary.Instance.GetTrialJson();
        protected override string GetAudioJson() => BUCWordsLibrary.Instance.GetAudioJson();
        protected override string GetWordsJson() => null;
        public override string GetJson(string name) => BUCWordsLibrary.Instance.GetJson(name);
    }
}
