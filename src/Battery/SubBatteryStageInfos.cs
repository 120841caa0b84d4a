using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Serialization;

namespace Stimuli
{
    /// <summary>
    /// A stage that runs another stored battery in its place, then goes on with this one.
    /// </summary>
    [PropertyChoiceTitle("Run Sub Battery", "SubBattery")]
    [PropertyChoiceInfo("When this battery stage would run, execute a stored battery.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "SubBattery")]
    [StringDropdownDisplay("BatteryName", "Battery", null, true, "GetBatteriesList", false)]
    public class SubBatteryStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("BatteryName")]
        public string BatteryName { get; set; }

        public override string DisplayStageTypeText => "SubBattery";
        public override string DisplayText => StageLabel + " (" + BatteryName + ")";
        public override string DisplayName => StageLabel + " (" + BatteryName + ")";

        /// <summary>
        /// Looked up by name on every call; null when no stored battery has that name.
        /// </summary>
        public BatteryInfo GetBattery() => BatterySerialization.GetBattery(BatteryName);

        public static List<string> GetBatteriesList() => BatterySerialization.GetBatteryNames().ToList();

        public override bool CurrentValuesValid() => GetBattery() != null && base.CurrentValuesValid();
    }

    /// <summary>
    /// A sub battery that runs only when its stage precursor says so.
    /// </summary>
    [PropertyChoiceTitle("Conditional Sub Battery", "ConditionalSubBattery")]
    [PropertyChoiceInfo("Execute a stored battery when the stage precursor allows it.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Conditional SubBattery")]
    [StringDropdownDisplay("BatteryName", "Battery", null, true, "GetBatteriesList", false)]
    public class ConditionalSubBatteryStageInfo : SubBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Conditional SubBattery";
    }

    /// <summary>
    /// A stage that runs a stored (shared) assessment by its name.
    /// </summary>
    [PropertyChoiceTitle("Shared Assessment", "SharedAssessment")]
    [PropertyChoiceInfo("A stored assessment, shared between batteries.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Shared Assessment")]
    [StringFieldDisplay("AssessmentName", "Assessment", "")]
    public class SharedAssessmentStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("AssessmentName")]
        public string AssessmentName { get; set; }

        public SharedAssessmentStageInfo() { }

        public SharedAssessmentStageInfo(string assessmentName)
        {
            AssessmentName = assessmentName;
        }

        public override string DisplayStageTypeText => "Shared Assessment";
        public override string DisplayText => "Shared: " + AssessmentName;
        public override string DisplayName => AssessmentName;

        public AssessmentInfo GetAssessment() => AssessmentSerialization.GetSharedAssessment(AssessmentName);

        public override bool CurrentValuesValid() => GetAssessment() != null && base.CurrentValuesValid();
    }
}
