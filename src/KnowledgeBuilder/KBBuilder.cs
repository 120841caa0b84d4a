using KBGeneralTask;
using KBGeneralTask.Algorithm;
using KBGeneralTask.Task;

namespace KnowledgeBuilder
{
    /// <summary>
    /// Builds the quiz from the loaded data source: a round is the stage's Trials questions, and
    /// the difficulty algorithm runs the stage's Rounds with its pass and fail thresholds.
    /// </summary>
    public class KBBuilder
    {
        public IGeneralTaskController BuildTaskWithConfig(IGeneralTaskBuilderConfig config)
        {
            var builderConfig = config as KBBuilderConfig;
            KBDataSource dataSource = builderConfig.dataSource;
            IGeneralAlgorithm algorithm = new KBDifficultyAlgorithm().Initialize(new KBDifficultyAlgorithmConfig(
                dataSource.GetStageInfoTrial(),
                dataSource.GetStageInfoSets(),
                dataSource.GetStageInfoPassThreshold(),
                dataSource.GetStageInfoFailThreshold()));

            return new KBTask().Configure(builderConfig, algorithm, new KBTrialFeedback());
        }
    }
}
