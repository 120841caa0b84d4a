/*
 * Builds the remedial task by reusing the practice setup, including its trial-count algorithm
 * config. Only the task type, the dataset key and the tutorial key change, each to remedial.
 */
using CoreTP;
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterRemedialTaskBuilder : MuriStarterPracticeTaskBuilder {
    protected override GeneralTask UseTask() {
        return new MuriStarterRemedialTask();
    }

    protected override MuriStarterDataset UseDataset(MuriStarterDataSource dataSource) {
        return dataSource.DatasetWithKey("remedial");
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
        return new MuriTutorialTros();
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
        MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
        config.tutorialKeys = new string[] { "remedial" };
        return config;
    }
}
}
