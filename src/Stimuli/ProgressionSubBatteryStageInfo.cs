/*
 * Configures a stage that runs a named sub-battery under a progression controller. BatteryName is
 * picked from the list GetBatteriesList returns, and GetBattery resolves it through
 * BatterySerialization. CurrentValuesValid rejects the stage when that lookup finds nothing. The
 * controller's properties come from one of three selectable types, and a progression scheme is
 * attached as a downloadable JSON file.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Downloadable;
using Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Stimuli
{
    [PropertyGroupTitle("Progression: Run Sub Battery", "ProgressionSubBattery")]
    [PropertyChoiceTitle("Progression: Run Sub Battery")]
    [PropertyChoiceInfo("When this battery stage would run, execute a subbattery controlled by a progression controller.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Progression Sub Battery")]
    [StringDropdownDisplay("BatteryName", "Battery", dropdownListMethodName: "GetBatteriesList")]
    public class ProgressionSubBatteryStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Progression SubBattery";
        /// <summary>
        /// Appends the battery name in brackets, e.g. the label "Progression Sub Battery" with
        /// battery "Main" shows "Progression Sub Battery (Main)".
        /// </summary>
        public override string DisplayText => StageLabel + " (" + BatteryName + ")";
        public override string DisplayName => StageLabel + " (" + BatteryName + ")";

        [DisplayInputField("BatteryName")] 
        public string BatteryName { get; set; }

        [DisplayPropertyGroupInline("ProgressionSchemeJson", "Progression Scheme JSON")]
        public DownloadableJsonFile ProgressionSchemeJson { get; set; }

        [PropertyGroupTitle("Controller")]
        [AppendSelection(
            typeof(Vision.PART.ContourProgressionControllerProperties),
            typeof(CYVETIA.Progression.PART.CYVETIAProgressionControllerProperties),
            typeof(ADHD.Progression.PART.AdhdProgressionControllerProperties))]
        public IProgressionControllerProperties ControllerProperties { get; set; }

        public BatteryInfo GetBattery()
        {
            return BatterySerialization.GetBattery(BatteryName);
        }

        /// <summary>
        /// Named by the BatteryName dropdown attribute as its list source, it returns every battery
        /// name BatterySerialization reports.
        /// </summary>
        public static List<string> GetBatteriesList()
        {
            return BatterySerialization.GetBatteryNames().ToList();
        }

        /// <summary>
        /// A battery name that does not resolve fails validation before the base checks run.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            BatteryInfo batteryInfo = GetBattery();
            if (batteryInfo == null)
            {
                return false;
            }
            return base.CurrentValuesValid();
        }
    }
}
