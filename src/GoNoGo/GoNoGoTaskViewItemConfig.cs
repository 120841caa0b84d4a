using GoNoGo;
using PolyRules;
using UnityEngine;

namespace GoNoGo
{
    /// <summary>
    /// Provides config data for task views on a given task trial.
    /// </summary>
    public class GoNoGoTaskViewItemConfig
    {
        /// <summary>
        /// Contains data about what, when, and where stimuli should appear in the trial.
        /// </summary>
        public GoNoGoTaskDatasetItem Trial;

        public PolyRulesPropertySet CorrectProperties;

        /// <summary>
        /// Outputs a string describing the current rule and is used to inform user what to collect next.
        /// </summary>
        public string GetRuleText()
        {
            // Size and color print their value and a trailing space only when set, and an unset
            // shape reads "shape". With only color C and texture T set, the result is "C shape
            // with T"; with nothing set, it is "shape".
            var correctProperties = CorrectProperties;

            var size = $"{correctProperties.SizeMultiplier}" + (correctProperties.SizeMultiplier.HasValue ? " " : "");
            var color = $"{correctProperties.InnerColor}" + (correctProperties.InnerColor.HasValue ? " " : "");
            var shape = correctProperties.Shape.HasValue ? $"{correctProperties.Shape}" : "shape";
            var texture = correctProperties.Texture.HasValue ? $" with {correctProperties.Texture}" : "";

            var rule = $"{size}{color}{shape}{texture}";

            return rule;
        }
    }
}
