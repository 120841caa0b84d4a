using RALNOFEN.Parameters;
using Serialization;

//Generic battery stage
namespace Stimuli
{
    [PropertyChoiceTitle("Pipes", "Pipes")]
    [PropertyChoiceInfo("Spatial release pipes game.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Pipes")]
    public class PipesStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        /// <summary>
        /// There are no settings beyond the label, so any values are accepted and the base class
        /// check is not called.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            return true;
        }

        /// <summary>
        /// Declares and requires no script variables.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
        }

        public override string DisplayStageTypeText => "Pipes";

        /// <summary>
        /// The shipped Pipes assessment, which this stage runs under its label.
        /// </summary>
        public const string StandardAssessmentName = "Pipes";

        /// <summary>
        /// The assessment the stage runs (a copy of the standard Pipes assessment, named by the
        /// stage's label); null when that assessment is not installed.
        /// </summary>
        public AssessmentInfo AssessmentInfo
        {
            get
            {
                AssessmentInfo assessment = AssessmentSerialization.GetSharedAssessment(StandardAssessmentName)?.Clone();
                if (assessment != null && !string.IsNullOrEmpty(StageLabel)) assessment.Name = StageLabel;
                return assessment;
            }
        }
    }
}
