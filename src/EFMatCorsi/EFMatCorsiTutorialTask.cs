/*
 * Tutorial task whose NextTrial returns null for every input. FinalizeLoggers is overridden as
 * empty, so the base logger finalization is not called.
 */
using EFMat;
using TaskPattern;
using TMPro;
using UnityEngine;
using VTTask;

namespace EFMatCorsi
{
    public class EFMatCorsiTutorialTask : EFMatTutorialTask
    {
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue )
        {
            return null;
        }

        protected override void FinalizeLoggers()
        {
        }
    }
}
