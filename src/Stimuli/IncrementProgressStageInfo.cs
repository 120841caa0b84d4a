using System;
using RALNOFEN.Parameters;

namespace Stimuli {
    /// <summary>
    /// A stage info that increments the progress variable of a task
    ///
    /// Contains Parameters:
    /// IncrementBy - double | input field
    ///		- The amount by which to increment the progress
    /// CurProgress - string | input field
    ///		- The variable name of the current progress
    ///		
    /// </summary>
    [PropertyChoiceTitle("Global: Increment Progress", "IncrementProgress")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Increment Progress")]
    [DoubleFieldDisplay("IncrementBy", "Increment By", 1.0, 0, double.MaxValue, "")]
    [StringFieldDisplay("CurProgress", "Current Progress Variable", "progress")]
    public class IncrementProgressStageInfo : GeneralBatteryStageInfo {

        /// <summary>
        /// The editor allows values from 0 upward, defaulting to 1, so this stage never lowers
        /// progress.
        /// </summary>
        [DisplayInputField("IncrementBy")]
        public double IncrementBy { get; set; }
        [DisplayInputFieldKey("IncrementBy")]
        public string IncrementByKey { get; set; }

        [DisplayInputField("CurProgress")]
        public string CurProgress { get; set; }

        public override string DisplayStageTypeText
        {
            get
            {
                return "Increment Progress";
            }
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// This stage cannot be tested on its own, unlike most stages.
        /// </summary>
        public override bool IsTestable { get { return false; } }
    }
}
