/*
 * Tutorial task whose NextTrial always returns null and whose logger finalisation does nothing.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace JALVOTIA
{
    public class JalvotiaTutorialTask : CoreTask, ITutorialTask
    {
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            return null;
        }

        protected override void FinalizeLoggers()
        {
        }
    }
}
