/*
 * Describes a battery stage that runs another battery chosen by name, along with a hub scene name
 * field. The battery dropdown lists the names returned by BatterySerialization. Validation looks
 * the chosen name up again and fails when nothing is found before falling back to the inherited
 * precursor check.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Serialization;
using Utility;

namespace Stimuli
{
    /// <summary>
    /// A stage info that runs a hub battery
    ///
    /// Contains Parameters:
    /// BatteryName - string | dropdown 
    ///     -   A dropdown menu containing all the battery names of currently downloaded batteries.
    ///
    /// </summary>
    [PropertyChoiceTitle("HubBattery", "")]
    [PropertyChoiceInfo("When this battery stage would run, execute a hub battery.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "HubBattery")]
    [StringDropdownDisplay("BatteryName", "Battery", null, true, "GetBatteriesList", false)]
    [StringFieldDisplay("HubSceneName", "Hub Scene Name", "HubBasicScene")]
    public class HubBatteryStageInfo : GeneralBatteryStageInfo
    {

        [DisplayInputField("BatteryName")]
        public string BatteryName { get; set; }

        [DisplayInputField("HubSceneName")]
        public string HubSceneName { get; set; }

        public override string DisplayStageTypeText
        {
            get
            {
                return "HubBattery";
            }
        }

        public override string DisplayText
        {
            // Appends the battery name in brackets: label HubBattery and battery Intro give
            // HubBattery (Intro); a null BatteryName concatenates as empty, giving HubBattery ().
            get { return StageLabel + " (" + BatteryName + ")"; }
        }

        public override string DisplayName
        {
            get { return StageLabel + " (" + BatteryName + ")"; }
        }

        public BatteryInfo GetBattery()
        {
            return BatterySerialization.GetBattery(BatteryName);
        }

        /// <summary>
        /// Option source named by the BatteryName dropdown attribute; turns the serialized battery
        /// names into a list.
        /// </summary>
        public static List<string> GetBatteriesList()
        {
            return BatterySerialization.GetBatteryNames().ToList();
        }

        public override bool CurrentValuesValid()
        {
            // When the lookup returns null the stage is invalid, and the precursor is not checked.
            if (GetBattery() == null)
                return false;

            return base.CurrentValuesValid();
        }
    }
}
