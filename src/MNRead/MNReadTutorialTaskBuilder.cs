/*
 * Tutorial variant of the assessment builder: it keeps the same "assessment" dataset and item
 * setup but runs without tros. It also uses a tutorial trial sequence controller tied to the
 * MNReadTaskStageInfo context id.
 */
using Algorithm.VariableSelector;
using RALNOFEN.Utility;
using CoreSequence;
using CoreSequence.Output;
using CoreTP;
using EFMat;
using EFMatHub;
using JALVOTIA.Core;
using Stimuli;
using TaskPattern;
using UnityEngine;


namespace MNRead
{
    public class MNReadTutorialTaskBuilder : MNReadNewAssesmentTaskBuilder
    {
        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return null;
        }

        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new SimpleStimResponseTutorialTrialSequenceController<int>(GlobalServiceProvider.GetContextId<MNReadTaskStageInfo>());
        }

        protected override MNReadDataset UseDataset(MNReadDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }
    }
}
