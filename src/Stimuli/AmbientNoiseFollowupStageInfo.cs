/*
 * Holds the editable settings for an ambient noise follow-up recording stage. Class attributes
 * declare editor fields with defaults and limits. Each property's DisplayInputField or
 * DisplayInputFieldKey attribute binds it by name to one of those fields.
 */
namespace Stimuli {
    using RALNOFEN.Parameters;
    using System.Collections.Generic;

    /// <summary>
    /// Defaults are a 3-second recording limited to 0–60 s, power spectral density logging on, and
    /// fixed pre-recording and recording messages.
    /// </summary>
    [PropertyChoiceTitle("Ambient Noise Follow-up Measurement", "AmbientNoiseFollowup", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("Assess the level of ambient noise")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Ambient Noise Follow-up Measurement")]
    [DoubleFieldDisplay("Duration", "Recording Duration", 3.0, 0.0, 60.0, "s")]
    
    [BoolDisplay("LogPSD", "Log Full Power Spectral Density", true)]
    
    [MultiLineStringFieldDisplay("PreRecordingMessage", "Pre-Recording Message", "We need to test for excessive noise in the room.\n" +
        "Please remain still and quiet while we test the location.\n\n" +
        "Please tap the button below to begin testing.")]
    [MultiLineStringFieldDisplay("RecordingMessage", "Recording Message", "Please remain still and quiet while we test for excessive noise in the room.")]
    public class AmbientNoiseFollowupStageInfo : GeneralBatteryStageInfo {
        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        /// <summary>
        /// Bound to the same "Duration" field as the value property above it.
        /// </summary>
        [DisplayInputFieldKey("Duration")]
        public string DurationKey { get; set; }

        [DisplayInputField("PreRecordingMessage")]
        public string PreRecordingMessage { get; set; }

        [DisplayInputField("RecordingMessage")]
        public string RecordingMessage { get; set; }

        [DisplayInputField("LogPSD")]
        public bool LogPSD { get; set; }

        /// <summary>
        /// Band list built in the editor, which can append bandwidth or range bands.
        /// </summary>
        [PropertyGroupList("Bands", true)]
        [AppendAddition(new[] { typeof(BandwidthMonitorBand), typeof(RangeMonitorBand) })]
        public List<BaseMonitorBand> MonitorBands { get; set; }

        /// <summary>
        /// StageLabel serves as both display text and display name.
        /// </summary>
        public override string DisplayStageTypeText {
            get {
                return "AmbientNoise";
            }
        }

        public override string DisplayText {
            get {
                return StageLabel;
            }
        }

        public override string DisplayName {
            get {
                return StageLabel;
            }
        }
    }
}
