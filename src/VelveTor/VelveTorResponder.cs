/*
 * Times one VelveTor response and packages it for the task. Timeouts are always enabled, and the
 * limit comes from the responder config. The output joins the base responder's start, elapsed and
 * timeout state with the response times read from the view that sent it.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using RALNOFEN.Time;
using RALNOFEN.Audio;
using RALNOFEN.MonoBGC;
using RALNOFEN.Utility;

namespace VelveTor
{
    public class VelveTorResponder : GeneralTaskResponder
    {
        private VelveTorResponderConfig _config => Config as VelveTorResponderConfig;

        protected override bool CanTimeout()
        {
            return true;
        }

        /// <summary>
        /// Falls back to 15 seconds when no VelveTor config is attached; otherwise uses the
        /// configured trial timeout in seconds.
        /// </summary>
        protected override float TimeoutDurationInSeconds()
        {
            if (_config == null)
            {
                return 15f;
            }
            // When a config is present, its timingConfig must be set. The value is in seconds: 10
            // gives a 10-second limit.
            return _config.timingConfig.trialTimeoutTime;
        }

        protected override void DoFinishBegin()
        {
            // The base step runs first. Then the response view, if there is one, is told that
            // responder startup is done.
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // sender must implement IVelveTorResponderSource. On a timeout, responseTime becomes
            // -1 rather than the view's last tap time.
            IVelveTorResponderSource source = sender as IVelveTorResponderSource;
            return new VelveTorResponderOutput()
            {
                startTime = _startTime,
                responseTime = _noResponseTimeout ? -1 : source.GetResponseTime(),
                responseStartTime = source.GetResponseStartTime(),
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout,
            };
        }
    }
}
