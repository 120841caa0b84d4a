/*
 * Collects responses with a timeout that is always enabled and fixed at three seconds. Each
 * response is packaged as an EFMatCongruencyResponderOutput, built by the base helper from the
 * sending view.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyResponder : GeneralTaskResponder
    {
        private bool timedout = false;

        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            return 3f;
        }

        protected override void OnTimeout()
        {
            var taskView = TaskView as EFMatCongruencyResponseView;
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            return this.ConstructBaseOutput<EFMatCongruencyResponderOutput>(sender);
        }
    }
}
