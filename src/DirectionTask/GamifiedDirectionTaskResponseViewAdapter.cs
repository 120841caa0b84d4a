/*
 * Response view that keeps two epoch times, stimulus presentation and response, delivered through
 * callbacks it registers with the task event manager.
 */
using TaskPattern;

namespace DirectionTask
{
    public class GamifiedDirectionTaskResponseViewAdapter : TaskResponseViewAdapter
    {
        public double StimPresentTime { get; private set; }
        public double ResponseTime { get; private set; }

        protected override bool DoPresent()
        {
            this.StimPresentTime = -1;
            // Both times are reset to -1 before the base presentation, so a value from the
            // previous trial cannot carry over. The responder reads a negative ResponseTime as a
            // time-out.
            this.ResponseTime = -1;
            return base.DoPresent();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // The Custom event carries the stimulus time and Custom2 carries the response time.
            TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom, new System.Action<double>(SetStimTime));
            TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom2, new System.Action<double>(SetResponseTime));
        }

        private void SetStimTime(double stimPresentTine)
        {
            this.StimPresentTime = stimPresentTine;
        }

        private void SetResponseTime(double responseTime)
        {
            this.ResponseTime = responseTime;
        }
    }
}
