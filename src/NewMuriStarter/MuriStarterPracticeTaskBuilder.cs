/*
 * Builds the practice task from the assessment setup, swapping in the practice dataset, a practice
 * task type and the practice tutorial key.
 */
using CoreTP;
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterPracticeTaskBuilder : MuriStarterAssessmentTaskBuilder {
    protected override CoreGeneralTaskBuilder BaseBuilder() {
        CoreGeneralTaskBuilder builder = base.BaseBuilder();

        // This reads the dataset stored by base.BaseBuilder, so it must follow that call. The
        // simple sequence algorithm is sized to the trial count, which is five for generated
        // datasets.
        int trialsCount = _taskConfig.dataset.Trials.Count;
        builder.SetAlgorithmConfig(
            UseSimpleSequenceAlgorithmConfig(trialsCount));

        // No argument is passed, so the progress display stays off.
        builder.SetTaskViewConfig(UseTaskViewConfig());

        return builder;
    }

    protected override GeneralTask UseTask() {
        return new MuriStarterPracticeTask();
    }

    protected override MuriStarterDataset UseDataset(MuriStarterDataSource dataSource) {
        return dataSource.DatasetWithKey("practice");
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
        return new MuriTutorialTros();
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
        MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
        config.tutorialKeys = new string[] { "practice" };
        return config;
    }
}
}
