using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Waits for a response from its view. Begin presents the view; once it is up, a timeout
    /// starts when CanTimeout says so. The timeout counts game time on the frame loop. The first of
    /// the view's event and the timeout ends the wait and reports ConstructOutput's output.
    /// </summary>
    public class GeneralTaskResponder : ITaskResponder
    {
        public ITaskResponderConfig Config { get; protected set; }
        public ITaskView TaskView { get; set; }

        /// <summary>Epoch time (ms) at which Begin ran.</summary>
        protected double _startTime;
        /// <summary>Milliseconds from Begin to the response or the timeout.</summary>
        protected double _elapsedTime;
        /// <summary>True when the wait ended by the timeout.</summary>
        protected bool _noResponseTimeout;

        protected Action<ITaskResponder, ITaskResponderOutput> _responderDone;
        private CancellationTokenSource _timeoutSource;

        private GeneralTaskResponderConfig _generalConfig => Config as GeneralTaskResponderConfig;

        public virtual void Configure(ITaskResponderConfig config)
        {
            Config = config;
        }

        public void Begin(Action<ITaskResponder, ITaskResponderOutput> responderDone)
        {
            _responderDone = responderDone;
            _noResponseTimeout = false;
            _elapsedTime = 0;
            _startTime = RALNOFEN.Utility.Epoch.Time;

            if (TaskView == null)
            {
                DoFinishBegin();
                return;
            }

            TaskView.ViewEventHandler = ViewEvent;
            TaskView.Present(view => DoFinishBegin());
        }

        /// <summary>
        /// Runs once the view is presented; starts the timeout when the responder can time out.
        /// </summary>
        protected virtual void DoFinishBegin()
        {
            if (_responderDone == null || !CanTimeout()) { return; }
            StartTimeout(TimeoutDurationInSeconds());
        }

        /// <summary>
        /// The base times out when its config has a timing config with a positive trialTimeoutTime.
        /// </summary>
        protected virtual bool CanTimeout()
        {
            var timing = _generalConfig?.timingConfig;
            return timing != null && timing.trialTimeoutTime > 0;
        }

        protected virtual float TimeoutDurationInSeconds()
        {
            var timing = _generalConfig?.timingConfig;
            return timing == null ? 0 : timing.trialTimeoutTime;
        }

        protected virtual void OnTimeout()
        {
        }

        private void StartTimeout(float seconds)
        {
            CancelTimeout();
            _timeoutSource = new CancellationTokenSource();
            WaitForTimeout(seconds, _timeoutSource.Token).Forget();
        }

        private async UniTaskVoid WaitForTimeout(float seconds, CancellationToken ct)
        {
            try
            {
                await UniTask.Delay(TimeSpan.FromSeconds(Math.Max(0f, seconds)), false, PlayerLoopTiming.Update, ct);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            if (ct.IsCancellationRequested || _responderDone == null) { return; }
            TimedOut();
        }

        private void CancelTimeout()
        {
            _timeoutSource?.Cancel();
            _timeoutSource?.Dispose();
            _timeoutSource = null;
        }

        private void TimedOut()
        {
            _noResponseTimeout = true;
            OnTimeout();
            Finish(TaskView);
        }

        private void ViewEvent(ITaskView sender)
        {
            if (_responderDone == null) { return; }
            Finish(sender);
        }

        private void Finish(ITaskView sender)
        {
            CancelTimeout();
            _elapsedTime = RALNOFEN.Utility.Epoch.Time - _startTime;

            var output = ConstructOutput(sender);
            var done = _responderDone;
            _responderDone = null;
            done?.Invoke(this, output);
        }

        protected virtual ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            return ConstructBaseOutput<GeneralTaskResponderOutput>(sender);
        }

        /// <summary>
        /// Fills the base fields: the start and elapsed times, the timeout flag and, unless it
        /// timed out, the view's selected index and the response time.
        /// </summary>
        protected T ConstructBaseOutput<T>(ITaskView sender) where T : GeneralTaskResponderOutput, new()
        {
            var responseView = sender as GeneralTaskResponseView;
            return new T
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                startTimeEpoch = _startTime,
                responseTimeEpoch = _noResponseTimeout ? -1 : _startTime + _elapsedTime,
                timedOut = _noResponseTimeout,
                selectedInt = _noResponseTimeout || responseView == null ? -1 : responseView.SelectedIntValue()
            };
        }

        /// <summary>
        /// Stops waiting: the timeout is cancelled and later view events are ignored.
        /// </summary>
        public void End()
        {
            CancelTimeout();
            _responderDone = null;
            if (TaskView != null && TaskView.ViewEventHandler == (Action<ITaskView>)ViewEvent)
            {
                TaskView.ViewEventHandler = null;
            }
        }
    }

    public class GeneralTaskResponderConfig : ITaskResponderConfig
    {
        public GeneralTaskTimingConfig timingConfig;
    }

    /// <summary>
    /// Times are epoch milliseconds; -1 where there was no response.
    /// </summary>
    public class GeneralTaskResponderOutput : ITaskResponderOutput
    {
        public double startTime;
        public double elapsedTime;
        public double startTimeEpoch;
        public double responseTimeEpoch;
        public bool timedOut;
        public int selectedInt = -1;
    }

    /// <summary>
    /// A response: it runs its responder and reports the response output when the responder's
    /// output is ready.
    /// </summary>
    public class GeneralTaskResponse : ITaskResponse
    {
        public ITaskResponseConfig Config { get; protected set; }
        public ITaskResponder Responder { get; set; }

        protected Action<ITaskResponseOutput> _responseReady;
        protected double _startTimeEpoch;

        public virtual void Configure(ITaskResponseConfig config)
        {
            Config = config;
        }

        public void Begin(Action<ITaskResponseOutput> responseReady)
        {
            _responseReady = responseReady;
            _startTimeEpoch = RALNOFEN.Utility.Epoch.Time;

            if (Responder == null)
            {
                Responder = DefaultResponder();
            }

            PrepareBegin();

            if (Responder == null)
            {
                ResponderDone(null, null);
                return;
            }

            Responder.Begin(ResponderDone);
        }

        protected virtual void PrepareBegin()
        {
        }

        protected virtual ITaskResponder DefaultResponder()
        {
            return new GeneralTaskResponder();
        }

        protected void ResponderDone(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            if (IsResponseReady(responder, responderOutput))
            {
                ResponseReady(responder, responderOutput);
            }
            else
            {
                Continue(responder, responderOutput);
            }
        }

        protected virtual bool IsResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            return true;
        }

        /// <summary>
        /// The response is not complete yet: the base waits for another one from the responder.
        /// </summary>
        protected virtual void Continue(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            responder?.Begin(ResponderDone);
        }

        private void ResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            var output = ConstructResponseOutput(responder, responderOutput);
            var ready = _responseReady;
            _responseReady = null;
            ready?.Invoke(output);
        }

        protected virtual ITaskResponseOutput ConstructResponseOutput(ITaskResponder responder, ITaskResponderOutput responderOutput)
        {
            return ConstructBaseResponseOutput<GeneralTaskResponseOutput>(responder, responderOutput);
        }

        protected T ConstructBaseResponseOutput<T>(ITaskResponder responder, ITaskResponderOutput responderOutput) where T : GeneralTaskResponseOutput, new()
        {
            var generalOutput = responderOutput as GeneralTaskResponderOutput;
            return new T
            {
                responderOutput = responderOutput,
                SelectedInt = generalOutput == null ? -1 : generalOutput.selectedInt,
                startTimeEpoch = _startTimeEpoch,
                endTimeEpoch = RALNOFEN.Utility.Epoch.Time
            };
        }

        public void End()
        {
            Responder?.End();
        }
    }

    /// <summary>
    /// Times are epoch milliseconds.
    /// </summary>
    public class GeneralTaskResponseOutput : ITaskResponseOutput
    {
        public ITaskResponderOutput responderOutput;
        public int SelectedInt = -1;
        public double startTimeEpoch;
        public double endTimeEpoch;
    }
}
