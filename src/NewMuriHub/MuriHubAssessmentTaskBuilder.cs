using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// The hub's one task: its parts in order from the "default" dataset, each logged by the hub's
    /// trial logger and summed up in the battery log.
    /// </summary>
    public class MuriHubAssessmentTaskBuilder : MuriHubBaseTaskBuilder {
        protected override CoreGeneralTaskBuilder BaseBuilder() {
            var builder = base.BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(ItemConfiguratorWithKey(""));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            return builder;
        }

        protected override MuriHubDataset UseDataset(MuriHubDataSource dataSource) {
            return dataSource.DatasetWithKey("default");
        }

        protected override GeneralTaskTrialLogger UseTrialLogger() {
            return new MuriHubTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger() {
            return new MuriHubSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator() {
            return new MuriHubAccumulator();
        }
    }
}
