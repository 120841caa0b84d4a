/*
 * Builds the assessment task on top of the shared builder setup. It picks a dataset from the data
 * source, stores it and the data source in the task config, and wires a
 * MuriStarterItemConfigurator fed by that dataset. Subclasses change the task type, dataset key or
 * tutorial setup by overriding UseDataset and the Tros methods.
 */
using CoreSequence;
using CoreTP;
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterAssessmentTaskBuilder : MuriStarterBaseTaskBuilder {
    protected override CoreGeneralTaskBuilder BaseBuilder() {
        CoreGeneralTaskBuilder builder = base.BaseBuilder();
        _taskConfig.dataSource = _dataSource;
        // The dataset must be stored before ItemConfiguratorConfig reads it below. Practice and
        // remedial builders also read it after this method returns.
        _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
        builder.SetTaskConfig(_taskConfig);

        string key = "";
        builder.SetItemConfigurator(ItemConfiguratorWithKey(key));
        builder.SetItemConfiguratorConfig(
            ItemConfiguratorConfig(_taskConfig.dataset));

        return builder;
    }

    protected override MuriStarterDataset UseDataset(MuriStarterDataSource dataSource) {
        return dataSource.DatasetWithKey("default");
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
        return new MuriTutorialTros();
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
        MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
        config.tutorialKeys = new string[] { "task" };
        return config;
    }
}
}
