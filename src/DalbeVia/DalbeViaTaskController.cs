/*
 * Plugs the DalbeVia tasks provider into the routed controller and runs the resulting task list
 * with a RemedialTaskRunner.
 */
using JalvotiaHub;
using JALVOTIA.Core;
using UnityEngine;

namespace NewDalbeVia
{
    public class DalbeViaTaskController : JalvotiaRoutedController
    {
        protected override ITasksProvider CreateTasksProvider()
        {
            return new DalbeViaTasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner()
        {
            return new RemedialTaskRunner();
        }
    }
}
