using TaskPattern;
using Stimuli;
using EFMat;
using EFMatCongruency;
using CoreSequence;

namespace EFMatFlanker
{
    /// <summary>
    /// Reuses the assessment setup, but with a stage-tracking sequence controller and no intro.
    /// </summary>
    public class EFMatFlankerNewTutorialTaskBuilder : EFMatFlankerAssessmentTaskBuilder
    {
        // We use the coreSequence to track which tutorial the user is in 
        // so we can deactive components that won't show again.
        protected override GeneralTrialSequenceController UseTrialSequenceController()
        { 
            return new EFMatFlankerTutorialTrialSequenceController(
                GlobalServiceProvider.GetContextId<EFMatFlankerTaskStageInfo>()); 
        }

        protected override ITaskActivity UseTaskIntro() { return null; }
    }
}
