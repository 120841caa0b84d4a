/*
 * Holds a numerical Stroop stage's settings for the attribute-driven editor: a stimulus type
 * chosen from GetStimTypes, the counts of the three trial kinds, and the response, inter-trial and
 * feedback times. Each input property is tied by its DisplayInputField name to the class attribute
 * that gives its default and range, so both names must change together.
 */
using System.Collections.Generic;
using NumericalStroop;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The numerical Stroop stage: how many congruent, incongruent and neutral pairs, what the
    /// cards show (numbers, dots or animals), and the timings in seconds.
    /// </summary>
    [PropertyChoiceTitle("Numerical Stroop Task", "NumericalStroopTask")]
    [PropertyChoiceInfo("Pick the larger of two quantities, whatever their size.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Numerical Stroop Task")]
    [EnumDropdownDisplay("StimType", "Stimulus Type", NumericalStroopEngine.StimType.Numbers, "GetStimTypes")]
    [IntFieldDisplay("CongruentTrials", "Congruent Trials", 8, 0, 100)]
    [IntFieldDisplay("IncongruentTrials", "Incongruent Trials", 8, 0, 100)]
    [IntFieldDisplay("NeutralTrials", "Neutral Trials", 8, 0, 100)]
    [DoubleFieldDisplay("ResponseTime", "Response Time", 5.0, 0.1, 60, "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", 0.5, 0, 10, "s")]
    [BoolDisplay("ShowFeedback", "Show Feedback", true)]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 0.5, 0, 10, "s")]
    public class NumericalStroopTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("StimType")]
        public NumericalStroopEngine.StimType StimType { get; set; }

        /// <summary>
        /// Each of the three counts defaults to 8 within 0 to 100, so the defaults add up to 24,
        /// and any one kind can be set to 0.
        /// </summary>
        [DisplayInputField("CongruentTrials")]
        public int CongruentTrials { get; set; }

        [DisplayInputField("IncongruentTrials")]
        public int IncongruentTrials { get; set; }

        [DisplayInputField("NeutralTrials")]
        public int NeutralTrials { get; set; }

        /// <summary>
        /// In seconds: the default is 5 within 0.1 to 60, and the lower bound keeps the response
        /// window above zero.
        /// </summary>
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }

        /// <summary>
        /// May be 0 s, unlike ResponseTime; the default is 0.5 s and the maximum is 10.
        /// </summary>
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }

        [DisplayInputField("ShowFeedback")]
        public bool ShowFeedback { get; set; }

        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }

        public override string DisplayStageTypeText => "Numerical Stroop Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// Named by the StimType attribute's string; each choice pairs the enum's int value with
        /// its label.
        /// </summary>
        public static List<ValueNamePair> GetStimTypes() => new List<ValueNamePair>
        {
            new ValueNamePair((int)NumericalStroopEngine.StimType.Numbers, "Numbers"),
            new ValueNamePair((int)NumericalStroopEngine.StimType.Dots, "Dots"),
            new ValueNamePair((int)NumericalStroopEngine.StimType.Animals, "Animals"),
        };
    }
}
