/*
 * Builds the task-only variant: the assessment setup with the default dataset and a task-only task
 * type.
 */
using CoreTP;
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterTaskOnlyTaskBuilder : MuriStarterAssessmentTaskBuilder {
    protected override GeneralTask UseTask() {
        return new MuriStarterTaskOnlyTask();
    }

    protected override MuriStarterDataset UseDataset(MuriStarterDataSource dataSource) {
        return dataSource.DatasetWithKey("default");
    }
}
}
