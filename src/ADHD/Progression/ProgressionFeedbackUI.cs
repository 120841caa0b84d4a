/*
 * Two data holders carry the text and results shown as progression feedback: one for a single
 * section, and one totalled across runs. Each can turn its display fields into a LightJson object
 * for logging. Only the label and value strings, the game and, in the cumulative form, the
 * expected run count reach the log.
 */
using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;
using Unity.Entities;


namespace ADHD.Progression
{
    public class ProgressionFeedbackData
    {
        public ProgressionFeedbackDataGame game;
        public string sectionLabel;
        public string itemsLabel;
        public string itemsValueText;
        public string scoreLabel;
        public string scoreValueText;

        public TaskPattern.ITaskOutput taskOutput;
        public int collectedItemVariant;

        /// <summary>
        /// Builds the log entry from the display strings only. taskOutput and collectedItemVariant
        /// are left out, and the two value texts are written under the keys itemsCollected and
        /// score.
        /// </summary>
        public LightJson.JsonValue ToLogObject()
        {
            var j = new LightJson.JsonObject();
            j.Add("game", this.game.ToString());
            j.Add("sectionLabel", this.sectionLabel);
            j.Add("itemsLabel", this.itemsLabel);
            j.Add("itemsCollected", this.itemsValueText);
            j.Add("scoreLabel", this.scoreLabel);
            j.Add("score", this.scoreValueText);
            return j;
        }
    }

    public class ProgressionFeedbackCumulativeData
    {
        public ProgressionFeedbackDataGame game;
        public string itemsLabel;
        public string itemsValueText;
        public string scoreLabel;
        public string scoreValueText;
        public List<TaskPattern.ITaskOutput> taskOutputs;
        public int totalNumExpectedRuns;
        public int collectedItemVariant;

        /// <summary>
        /// Same shape as the single-section entry, but without sectionLabel and with
        /// totalNumExpectedRuns added. The taskOutputs list is not logged.
        /// </summary>
        public LightJson.JsonValue ToLogObject()
        {
            var j = new LightJson.JsonObject();
            j.Add("game", this.game.ToString());
            j.Add("itemsLabel", this.itemsLabel);
            j.Add("itemsCollected", this.itemsValueText);
            j.Add("scoreLabel", this.scoreLabel);
            j.Add("score", this.scoreValueText);
            j.Add("totalNumExpectedRuns", this.totalNumExpectedRuns);
            return j;
        }
    }
}
