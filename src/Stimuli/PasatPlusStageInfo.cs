/*
 * Settings for a PASAT Plus task stage: a cue type and a response type, each picked from a
 * dropdown whose options come from the static method named in the class attributes. The stage
 * label is used as display text and display name.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

//Generic battery stage
namespace Stimuli
{
    [PropertyChoiceTitle("PASAT Plus Task", "PasatPlusTask")]
    [PropertyChoiceInfo("PASAT Plus Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "PASAT Plus Task")]

    [EnumDropdownDisplay("CueType", "Cue Type", 0, "GetCueType")]
    [EnumDropdownDisplay("ResponseType", "Response Type", 1, "GetResponseType")]

    public class PasatPlusStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("CueType")]
        public PasatPlusEngine.CueType CueType { get; set; }

        [DisplayInputField("ResponseType")]
        public PasatPlusEngine.ResponseType ResponseType { get; set; }

        public override string DisplayStageTypeText => "PASAT Plus Task";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        /// <summary>
        /// Offers only the Single cue type, so this dropdown has one choice.
        /// </summary>
        public static List<ValueNamePair> GetCueType()
        {
            return new List<ValueNamePair>() {
                new ValueNamePair((int)PasatPlusEngine.CueType.Single, "Single"),
            };
        }

        /// <summary>
        /// Offers only MultipleChoice as the response type.
        /// </summary>
        public static List<ValueNamePair> GetResponseType()
        {
            return new List<ValueNamePair>() {
                new ValueNamePair((int)PasatPlusEngine.ResponseType.MultipleChoice, "MultipleChoice"),
            };
        }
    }
}
