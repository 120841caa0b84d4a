/*
 * Builds the newer tutorial flow, in which the tutorial runs inside the task. It keeps the
 * assessment setup and the default dataset, but returns no Tros and drives trials with a tutorial
 * sequence controller.
 */
using CoreSequence;
using CoreTP;
using NewMuri;
using JALVOTIA.Core;
using Stimuli;
using TaskPattern;

using UnityEngine;

namespace NewMuriStarter {
public class MuriStarterNewTutorialTaskBuilder : MuriStarterAssessmentTaskBuilder {
    // new tutorial, part of task, not a routable task
    protected override ICoreTaskTros UseCoreTaskTros() {
        return null;
    }

    protected override GeneralTaskTrial UseTrial() {
        MuriStarterTaskTrial trial = new MuriStarterTaskTrial();

        return trial;
    }

    protected override GeneralTrialSequenceController UseTrialSequenceController() {
        // The controller is bound to the context id that the global service provider holds for
        // NewMuriStarterTaskStageInfo.
        return new SimpleStimResponseTutorialTrialSequenceController<int>(
            GlobalServiceProvider.GetContextId<NewMuriStarterTaskStageInfo>());
    }

    protected override MuriStarterDataset UseDataset(MuriStarterDataSource dataSource) {
        return dataSource.DatasetWithKey("default");
    }
}
}
