using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;

//An info that should be extended by all basic BatteryStages

namespace Stimuli {
    /// <summary>
    /// PropertyGroup used by all basic battery stages. Contains all required fields
    /// 
    /// Contains Parameters:
    /// StageTargetFrameRate | Dropdown
    ///     - Shows a checkbox and an input field for setting the target frame rate.
    ///     
    /// StageLabel - string | InputField with checkbox
    ///     - Shows a checkbox and an input field for setting the Stage Label
    ///     
    /// StagePrecursor | Dropdown
    ///     - A dropdown containing a list of possible stage precursors which determines whether a stage should be run. 
    ///     
    /// </summary>
    public abstract class GeneralBatteryStageInfo : BatteryStageInfo
    {

        [DisplayInputField("StageLabel")]
        public string StageLabel { get; set; }

        /// <summary>
        /// Either choice may be selected. When nothing is set, GetTargetFrameRate treats the null
        /// as 0, which is the same value NoStageTargetFrameRate reports.
        /// </summary>
        [AppendSelection(typeof(NoStageTargetFrameRate), typeof(StageTargetFrameRate))]
        [OverrideDefaultOrdering(2000)]
        public IStageTargetFrameRate StageTargetFrameRate
        {
            get; set;
        }


        /// <summary>
        /// The ordering values 2000 and 2001 keep the frame rate and precursor fields together in a
        /// fixed order after the stage's own fields.
        /// </summary>
        [AppendSelection(typeof(NoStagePrecursor), typeof(BooleanConditionalStagePrecursor), typeof(StringComparisonStagePrecursor), typeof(ScriptConditionalStagePrecursor))]
        [OverrideDefaultOrdering(2001)]
        [KeySearchTerminator]
        public IStagePrecursor StagePrecursor { get; set; }


        public override bool IsTestable {
            get { return true; }
        }

        public override bool IsVisualizable {
            get { return false; }
        }

        public override bool UsesStandardEditor {
            get { return true; }
        }

        /// <summary>
        /// StagePrecursor is dereferenced without a null check, so a precursor must always be
        /// selected before this runs. The same holds for CurrentValuesValid and GetShouldRun.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            this.ExtractVariables(rectifier);
            StagePrecursor.UpdateStateVarRectifier(rectifier);
        }

        public override bool CurrentValuesValid()
        {
            return StagePrecursor.CurrentValuesValid();
        }
        
        /// <summary>
        /// Calls get should run on the stage precursor
        /// </summary>
        public override bool GetShouldRun(RALNOFEN.Scripting.GlobalRuntimeContext globalContext)
        {
            return StagePrecursor.GetShouldRun(globalContext);
        }

        public override int GetTargetFrameRate()
        {
            // A result of 0 means the stage sets no target frame rate.
            return StageTargetFrameRate == null ? 0 : StageTargetFrameRate.TargetFrameRate;
        }
    }
}
