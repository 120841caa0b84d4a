/*
 * Settings for a stage that records whatever the user says through the default microphone. Editor
 * defaults give a 90 s strict recall limit and a 30 s delay before the continue button appears,
 * both limited to 0 through int.MaxValue. CountdownType picks between NoCountdown and Countdown.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Recall")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Recording")]
    [StringFieldDisplay(nameof(InstructionsText), "Instructions", "Say the words")]
    [IntFieldDisplay(nameof(RecallTimeLimit), "Strict Time Limit", 90, 0, int.MaxValue, "s")]
    [IntFieldDisplay(nameof(ShowDoneButtonDelay), "Show Continue Button Delay", 30, 0, int.MaxValue, "s")]
    [PropertyChoiceTitle("ACT: Recording", "Recording")]
    [PropertyChoiceInfo("Use the default microphone to record whatever the user says.")]
    public class WordListRecallStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))]
        public string TitleText { get; set; }

        [DisplayInputField(nameof(InstructionsText))]
        public string InstructionsText { get; set; }

        /// <summary>
        /// Seconds; the attribute sets the 90 s default and keeps the value from going below 0.
        /// </summary>
        [DisplayInputField(nameof(RecallTimeLimit))]
        public int RecallTimeLimit { get; set; }

        [DisplayInputField(nameof(ShowDoneButtonDelay))]
        public int ShowDoneButtonDelay { get; set; }

        [AppendSelection(typeof(NoCountdown), typeof(Countdown))]
        public ICountdownType CountdownType { get; set; }

        public override string DisplayStageTypeText => "Word List Recall";
    }
}
