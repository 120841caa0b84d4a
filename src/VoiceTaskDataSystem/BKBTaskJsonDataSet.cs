using LightJson;
using Stimuli.BKBSentences;

namespace _TelmeMexCore.VoiceTaskDataSystem
{
    /// <summary>
    /// The datasets of the BKB sentence module, read through BKBSentencesLibrary.
    /// </summary>
    public class BKBTaskJsonDataSet : VoiceTaskJsonDataSet
    {
        public BKBTaskJsonDataSet(JsonValue trialDataset, bool loadWords) : base(trialDataset, loadWords)
        {
        }

        /// <summary>
        /// Each source is read from the BKBSentencesLibrary instance on every call; nothing is
        /// cached in this class.
        /// </summary>
        protected override string GetTrialJson() => BKBSentencesLibrary.Instance.GetTrialJson();
        protected override string GetAudioJson() => BKBSentencesLibrary.Instance.GetAudioJson();
        protected override string GetWordsJson() => BKBSentencesLibrary.Instance.GetWordsJson();
        public override string GetJson(string name) => BKBSentencesLibrary.Instance.GetJson(name);
    }
}
