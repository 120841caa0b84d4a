/*
 * Describes the editable settings for a battery stage that runs the gabor contour task, plus the
 * output slots its results go to. Each class-level display attribute declares a field's label and
 * default. The property tagged with the same name in DisplayInputField or OutputField holds that
 * value, and each output also has a string key property under DisplayOutputFieldKey. Three static
 * methods build the option lists for the enum dropdowns, and the EnumDropdownDisplay attributes
 * name them by string. Label, frame rate and run condition come from GeneralBatteryStageInfo.
 */
using Vision;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli
{
    [PropertyChoiceTitle("Vision: Contour Task", "GaborContourTask")]
    [PropertyChoiceInfo("Vision contour task. Find a shape hidden in a field of gabors.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Contour Task")]
    [EnumDropdownDisplay("Contour", "Contour", (int)Vision.ContourClass.Circle_General, "GetContourClass")]
    [EnumDropdownDisplay("Parameter", "Parameter", (int)Vision.ContourAdaptiveParameter.None, "GetContourAdaptiveParameter")]
    [EnumDropdownDisplay("Regeneration", "Regeneration", (int)Vision.ContourRegeneration.None, "GetContourRegenerationParameter")]
    [DoubleFieldDisplay("Duration", "Duration", 300, 1, double.MaxValue, "s")]
    [IntFieldDisplay("ReversalCount", "Reversal Count", 5, 1, int.MaxValue, "reversals")]
    [IntFieldDisplay("MaxTrials", "Max Trials", 60, 1, int.MaxValue, "trials")]
    [DoubleFieldDisplay("InducerMultiplier", "Inducer Multiplier", 1, 0, double.MaxValue, "x")]
    [BoolDisplay("AutoAdvanceGuide", "Auto Advance Guide", false)]
    [BoolDisplay("EnableDistractor", "Enable Distractor", false)]
    [DoubleFieldDisplay("FadeInTime", "Fade In Time", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("GoldTime", "Gold Time", 2.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("SilverTime", "Silver Time", 3.0, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("MissTime", "Miss Time", 4.0, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("PassThreshold", "Pass Threshold", 0, double.MinValue, double.MaxValue, "")]
    [StringFieldDisplay("ThresholdOut", "Algorithm Threshold (Out)", "contourThreshold")]
    [StringFieldDisplay("GoldCount", "Gold Count (Out)", "contourGoldCount")]
    [StringFieldDisplay("SilverCount", "Silver Count (Out)", "contourSilverCount")]
    [StringFieldDisplay("BronzeCount", "Bronze Count (Out)", "contourBronzeCount")]
    [StringFieldDisplay("MissCount", "Miss Count (Out)", "contourMissCount")]
    public class GaborContourTaskStageInfo : GeneralBatteryStageInfo
    {
        // Shown as a dropdown whose options come from GetContourClass; the attribute default is
        // Circle_General.
        [DisplayInputField("Contour")]
        public Vision.ContourClass Contour
        {
            get;
            set;
        }

        [DisplayInputField("Parameter")]
        public Vision.ContourAdaptiveParameter Parameter
        {
            get;
            set;
        }

        [DisplayInputField("Regeneration")]
        public Vision.ContourRegeneration Regeneration
        {
            get;
            set;
        }

        // The display attribute gives a default of 300 with unit s and a lower bound of 1.
        [DisplayInputField("Duration")]
        public double Duration
        {
            get;
            set;
        }

        [DisplayInputField("ReversalCount")]
        public int ReversalCount
        {
            get;
            set;
        }

        [DisplayInputField("MaxTrials")]
        public int MaxTrials
        {
            get;
            set;
        }

        [DisplayInputField("InducerMultiplier")]
        public double InducerMultiplier
        {
            get;
            set;
        }

        [DisplayInputField("AutoAdvanceGuide")]
        public bool AutoAdvanceGuide
        {
            get;
            set;
        }

        [DisplayInputField("EnableDistractor")]
        public bool EnableDistractor
        {
            get;
            set;
        }

        [DisplayInputField("FadeInTime")]
        public double FadeInTime
        {
            get;
            set;
        }

        // GoldTime, SilverTime and MissTime default to 2.5, 3.0 and 4.0 seconds in their display
        // attributes, rising in that order.
        [DisplayInputField("GoldTime")]
        public double GoldTime
        {
            get;
            set;
        }

        [DisplayInputField("SilverTime")]
        public double SilverTime
        {
            get;
            set;
        }

        [DisplayInputField("MissTime")]
        public double MissTime
        {
            get;
            set;
        }

        // A result value, not an input; the matching StringFieldDisplay gives its key a default of
        // contourThreshold.
        [OutputField("ThresholdOut")]
        public double ThresholdOut
        {
            get;
            set;
        }
        // Paired with ThresholdOut by the shared name in its attribute; GoldCountKey,
        // SilverCountKey, BronzeCountKey and MissCountKey pair with their counts the same way.
        [DisplayOutputFieldKey("ThresholdOut")]
        public string ThresholdOutKey { get; set; }

        [OutputField("GoldCount")]
        public int GoldCount
        {
            get;
            set;
        }
        [DisplayOutputFieldKey("GoldCount")]
        public string GoldCountKey { get; set; }

        [OutputField("SilverCount")]
        public int SilverCount
        {
            get;
            set;
        }
        [DisplayOutputFieldKey("SilverCount")]
        public string SilverCountKey { get; set; }

        [OutputField("BronzeCount")]
        public int BronzeCount
        {
            get;
            set;
        }
        [DisplayOutputFieldKey("BronzeCount")]
        public string BronzeCountKey { get; set; }

        [OutputField("MissCount")]
        public int MissCount
        {
            get;
            set;
        }
        [DisplayOutputFieldKey("MissCount")]
        public string MissCountKey { get; set; }

        // DisplayText and DisplayName both return the inherited StageLabel, so changing the label
        // changes both.
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        // This no-op replaces the base version, so unlike GeneralBatteryStageInfo this stage
        // neither extracts its own variables into the rectifier nor passes the rectifier on to
        // StagePrecursor.
        public override void UpdateStateVarRectifier(InputRectificationContainer a)
        {
            return;
        }

        public override string DisplayStageTypeText
        {
            get { return "Gabor Contour Task"; }
        }

        // Walks every ContourClass value from Circle_General up to but excluding Max_ContourClass
        // and pairs each value's int with its serialization string; the capacity of 39 only
        // presizes the list, which still grows if there are more values.
        public static List<ValueNamePair> GetContourClass()
        {
            var result = new List<ValueNamePair>(39);
            for (var val = Vision.ContourClass.Circle_General; val < Vision.ContourClass.Max_ContourClass; val++)
            {
                result.Add(new ValueNamePair((int) val, Vision.ContourClassSerialization.ToSerializationString(val)));
            }

            return result;
        }

        // Same pattern for ContourAdaptiveParameter, starting at None, which is also the dropdown
        // default, and stopping before Max_ContourAdaptiveParameter.
        public static List<ValueNamePair> GetContourAdaptiveParameter()
        {
            var result = new List<ValueNamePair>(4);
            for (var val = Vision.ContourAdaptiveParameter.None;
                val < Vision.ContourAdaptiveParameter.Max_ContourAdaptiveParameter;
                val++)
            {
                result.Add(new ValueNamePair((int) val,
                    Vision.ContourAdaptiveParameterSerialization.ToSerializationString(val)));
            }

            return result;
        }

        // Same pattern for ContourRegeneration; the Regeneration dropdown attribute refers to this
        // method by its exact name, so renaming it means editing that attribute too.
        public static List<ValueNamePair> GetContourRegenerationParameter()
        {
            var result = new List<ValueNamePair>(3);
            for (var val = Vision.ContourRegeneration.None;
                val < Vision.ContourRegeneration.Max_ContourRegeneration;
                val++)
            {
                result.Add(new ValueNamePair((int) val,
                    Vision.ContourRegenerationSerialization.ToSerializationString(val)));
            }

            return result;
        }
    }
}
