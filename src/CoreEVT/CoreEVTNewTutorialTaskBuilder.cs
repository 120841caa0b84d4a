/*
 * Assessment builder variant for a new tutorial. UseCoreTaskTros returns null, and the builder
 * uses a CoreEVTTaskTrial. It also uses a tutorial sequence controller keyed by the stage-info
 * context id, and the "default" dataset.
 */
using CoreSequence;
using CoreTP;
using Muri.Core;
using JALVOTIA.Core;
using Stimuli;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTNewTutorialTaskBuilder : CoreEVTAssessmentTaskBuilder
    {
        protected override ICoreTaskTros UseCoreTaskTros() => null;

        protected override GeneralTaskTrial UseTrial() =>
            new CoreEVTTaskTrial();

        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new SimpleStimResponseTutorialTrialSequenceController<int>(
                GlobalServiceProvider.GetContextId<CoreEVTTaskStageInfo>());

        protected override CoreEVTDataset UseDataset(CoreEVTDataSource dataSource) => 
            dataSource.DatasetWithKey("default");
    }
}
