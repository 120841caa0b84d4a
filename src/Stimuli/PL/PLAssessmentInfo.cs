using Stimuli;
using RALNOFEN.Parameters;

namespace PLAssessment
{
    /// <summary>
    /// The assessment a Local PL Assessment stage holds: an assessment (a named task
    /// configuration with its precursor and frame rate), run as local assessments are.
    /// </summary>
    [PropertyChoiceTitle("PL Assessment", "PLAssessment")]
    public class PLAssessmentInfo : AssessmentInfo
    {
    }
}
