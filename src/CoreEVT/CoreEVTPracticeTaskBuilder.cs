/*
 * Builds the practice task on top of the assessment builder, using the "practice" dataset and
 * tutorial key.
 */
using CoreTP;
using Muri.Core;
using NewMuri;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTPracticeTaskBuilder : CoreEVTAssessmentTaskBuilder
    {
        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            var b = base.BaseBuilder();
            // The simple sequence algorithm is sized to the dataset's trial count, which is the
            // length of the whole source asset trial list.
            var numTrials = _taskConfig.dataset.NumTrials;
            b.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(numTrials));
            b.SetTaskViewConfig(UseTaskViewConfig(false));
            return b;
        }
        
        protected override GeneralTask UseTask() => new CoreEVTPracticeTask();

        protected override CoreEVTDataset UseDataset(CoreEVTDataSource dataSource) => 
            dataSource.DatasetWithKey("practice");

        protected override ICoreTaskTros UseCoreTaskTros() => new MuriTutorialTros();

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "practice"} };
    }
}
