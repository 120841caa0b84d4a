using CoreSequence;
using Stimuli;
using TaskPattern;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Builder a rule switch new tutorial that is not defined declaratively. It is expressed as C# code.
    /// Replaces Color Tutorial. 
    /// </summary>
    public class EFMatRuleSwitchNewTutorialTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {
        /// <summary>
        /// Trial order comes from a tutorial controller keyed by the context id of
        /// EFMatRuleSwitchTaskStageInfo.
        /// </summary>
        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new EFMatRuleSwitchTutorialTrialSequenceController(
                GlobalServiceProvider.GetContextId<EFMatRuleSwitchTaskStageInfo>());
        }
        
        /// <summary>
        /// No intro activity, replacing the mock-trial intro inherited from the assessment builder.
        /// </summary>
        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }
    }
}
