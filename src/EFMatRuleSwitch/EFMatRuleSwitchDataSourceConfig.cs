/*
 * Settings for EFMatRuleSwitchDataSource. The data source reads taskOnlyType to pick a preset;
 * when that is None, it reads the practice, remedial and assessment enable flags. It also reads
 * preTaskTime, the color and shape assessment set counts, dataAccessor, and
 * ruleSwitchDatasetConfig for the generator and letter-number settings.
 */
using EFMatCongruency;
using static EFMatRuleSwitch.EFMatRuleSwitchTaskConfig;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataSourceConfig : EFMatCongruencyDataSourceConfig
    {
        /// <summary>
        /// Every enable flag defaults to true; the tutorial flags are not read by the data source.
        /// </summary>
        public bool enableColorTutorial = true;
        public bool enableColorPractice = true;
        public bool enableColorRemedial = true;
        public bool enableColorAssessment = true;

        public bool enableShapeTutorial = true;
        public bool enableShapePractice = true;
        public bool enableShapeRemedial = true;
        public bool enableShapeAssessment = true;

        public bool enableMixedTutorial = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;

        public IEFMatRuleSwitchDataAccessor dataAccessor;
        public bool colorFirstAssessment;
        public int assessmentMixedRounds;
        public int assessmentColorOnlyRounds;
        public int assessmentShapeOnlyRounds;
        public int lastTrialInBlock1;
        public int lastTrialInBlock2;
        public EFMatRuleSwitchDatasetConfig ruleSwitchDatasetConfig;
        public EFMatCongruencyDatasetItem.StimType stimType;
        public EFMatCongruencyDatasetItem.FirstAssessment firstAssessment;
        public TaskOnlyType taskOnlyType;
        public double stimDisplayTime;
        public double preTaskTime;
        public int mixedAssessmentSets;
        public int colorAssessmentSets;
        public int shapeAssessmentSets;
        /// <summary>
        /// The data source takes the letter-number switch from
        /// ruleSwitchDatasetConfig.UsingLetterNumber rather than from this field.
        /// </summary>
        public bool usingLetterNumber;
    }
}
