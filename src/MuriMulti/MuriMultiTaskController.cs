/*
 * Gives the routed controller base MuriMultiTasksProvider as its tasks provider and
 * RemedialTaskRunner as its task runner.
 */
using NewMuriHub;
using MuriCore;
using UnityEngine;
using RALNOFEN.MuriCore;
using RALNOFEN.Tasks.TaskPattern;
using RALNOFEN.LogIO; //TP
using Ralnofen.Debug; //MTLog
using RALNOFEN.MuriCore.Tasks.AXCPT; //MuriAxCptPreEncodingView etc.
using AXCPTall = RALNOFEN.MuriCore.Tasks.AXCPT;

namespace NewMuriMulti
{
    public class MuriMultiTaskController : MuriRoutedController
    {
        protected override JALVOTIA.Core.ITasksProvider CreateTasksProvider()
        {
            return new MuriMultiTasksProvider();
        }

        protected override JALVOTIA.Core.ITaskRunner CreateTaskRunner()
        {
            return new JALVOTIA.Core.RemedialTaskRunner();
        }
    }
}
