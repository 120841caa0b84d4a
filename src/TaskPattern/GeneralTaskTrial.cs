using System;
using CoreSequence;
using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// One trial. Without a sequence controller it presents the stimulus, then runs the response
    /// (the responder waits for the response view or its timeout). With a sequence controller it
    /// presents the stimulus and response views, builds the controller's sequences for them and
    /// runs those. Either way the output is built, and when IsTrialDone says so the trial reports
    /// it; otherwise ContinueTrial runs and the subclass calls RunFinished later.
    /// </summary>
    public class GeneralTaskTrial : ITaskTrial
    {
        public ITaskTrialConfig Config { get; protected set; }
        public ITaskStimulus Stimulus { get; set; }
        public ITaskResponse Response { get; set; }
        public ITrialSequenceController SequenceController { get; set; }

        protected ITaskTrialOutput _trialOutput;
        protected Action<ITaskTrial, ITaskTrialOutput> _trialDone;

        public virtual ITaskTrial Configure(ITaskTrialConfig config)
        {
            Config = config;
            return this;
        }

        public void Begin(Action<ITaskTrial, ITaskTrialOutput> trialDone)
        {
            _trialDone = trialDone;
            _trialOutput = null;

            PreparePresentStimulus();

            if (Stimulus == null)
            {
                PresentStimulusDone(null);
                return;
            }

            Stimulus.Present(PresentStimulusDone);
        }

        protected virtual void PreparePresentStimulus()
        {
        }

        protected void PresentStimulusDone(ITaskStimulus stimulus)
        {
            if (SequenceController != null)
            {
                RunSequenceController();
                return;
            }

            if (Response == null)
            {
                Debug.LogError("[GeneralTaskTrial] The trial has neither a response nor a sequence controller.");
                ResponseReady(null);
                return;
            }

            Response.Begin(ResponseReady);
        }

        //
        // stimulus-then-responder path
        //

        protected void ResponseReady(ITaskResponseOutput responseOutput)
        {
            Response?.End();
            _trialOutput = ConstructTrialOutput(responseOutput);
            TrialOutputReady();
        }

        protected virtual ITaskTrialOutput ConstructTrialOutput(ITaskResponseOutput responseOutput)
        {
            return new GeneralTaskTrialOutput
            {
                responseOutput = responseOutput
            };
        }

        //
        // sequence path
        //

        protected void RunSequenceController()
        {
            var stimulusView = this.StimulusView();
            var responseView = this.ResponseView();

            // The response view is presented here because no responder runs on this path.
            responseView?.Present();

            SequenceController.Build(new GeneralTrialSequenceControllerConfig(Config,
                stimulusView as ISequenceEventHandler,
                responseView as ISequenceEventHandler));
            SequenceController.Run(SequenceDone);
        }

        private void SequenceDone(ITrialSequenceOutput sequenceOutput)
        {
            _trialOutput = ConstructTrialOutput(sequenceOutput);
            TrialOutputReady();
        }

        protected virtual ITaskTrialOutput ConstructTrialOutput(ITrialSequenceOutput sequenceOutput)
        {
            return new GeneralTaskTrialOutput
            {
                sequenceOutput = sequenceOutput
            };
        }

        //
        // finish
        //

        private void TrialOutputReady()
        {
            if (IsTrialDone())
            {
                RunFinished(_trialOutput);
                return;
            }

            ContinueTrial();
        }

        /// <summary>
        /// False keeps the trial going after its output is built: ContinueTrial runs, and the
        /// subclass calls RunFinished when it is over.
        /// </summary>
        protected virtual bool IsTrialDone()
        {
            return true;
        }

        protected virtual void ContinueTrial()
        {
        }

        protected void RunFinished(ITaskTrialOutput trialOutput)
        {
            var done = _trialDone;
            _trialDone = null;
            done?.Invoke(this, trialOutput);
        }
    }

    public class GeneralTaskTrialConfig : ITaskTrialConfig
    {
    }

    /// <summary>
    /// A trial's output: the response output on the responder path, the sequence output on the
    /// sequence path.
    /// </summary>
    public class GeneralTaskTrialOutput : ITaskTrialOutput
    {
        public ITaskResponseOutput responseOutput;
        public ITrialSequenceOutput sequenceOutput;
    }

    public class GeneralTaskTrialResult : ITaskTrialResult
    {
        public bool isCorrect;
        public bool timedOut;
    }

    /// <summary>
    /// Base of the tasks' timing settings.
    /// </summary>
    public class GeneralTaskTimingConfig : ITaskTimingConfig
    {
        /// <summary>Seconds a responder waits for a response; 0 or less means no timeout.</summary>
        public float trialTimeoutTime;
    }

    /// <summary>
    /// A stimulus shown through its presenter.
    /// </summary>
    public class GeneralTaskStimulus : ITaskStimulus
    {
        public ITaskStimulusConfig Config { get; protected set; }
        public ITaskViewPresenter Presenter { get; set; }

        public virtual ITaskStimulus Configure(ITaskStimulusConfig config)
        {
            Config = config;
            return this;
        }

        public void Present(Action<ITaskStimulus> presentDone = null)
        {
            if (Presenter == null || Presenter.TaskView == null)
            {
                presentDone?.Invoke(this);
                return;
            }

            Presenter.Present(presenter => presentDone?.Invoke(this));
        }

        public void Dismiss(Action<ITaskStimulus> dismissDone = null)
        {
            if (Presenter == null || Presenter.TaskView == null)
            {
                dismissDone?.Invoke(this);
                return;
            }

            Presenter.Dismiss(presenter => dismissDone?.Invoke(this));
        }
    }
}
