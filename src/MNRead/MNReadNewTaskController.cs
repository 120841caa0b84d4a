/*
 * Routed controller for MNRead that gets its tasks from MNReadTasksProvider and runs them through
 * a RemedialTaskRunner.
 */
using RALNOFEN.Utility;
using CoreTP;
using CoreTP.Evaluation;
using CoreTP.Evaluation.Process;
using CoreTP.Evaluation.Result;
using JALVOTIA.Core;
using UnityEngine;
using TaskPattern;

using NewMuriHub;
using RALNOFEN.IO;
using CoreTP.Dataset;

namespace MNRead
{
    public class MNReadNewTaskController : MuriRoutedController
    {
        protected override ITasksProvider CreateTasksProvider()
        {
            return new MNReadTasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner()
        {
            return new RemedialTaskRunner();
        }
    }
}
