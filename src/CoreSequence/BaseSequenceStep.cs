/*
 * Gives sequence steps their shared start, finish and fault state, with times taken from
 * Epoch.Time and -1 meaning not yet set. A runner hands over tools with PrepareToStart, then calls
 * SetStarted and RunAsync, and then SetAsFinished or SetAsFaulted. Reset restores the initial
 * flags and times so the same step object can run again.
 */
using System.Threading;
using RALNOFEN.Utility;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// Base implementation of a sequence step, settings its initial states.
    /// </summary>
    public abstract class BaseSequenceStep : ISequenceStep
    {
        public double StepStartTime { get; private set; } = -1;
        public double StepFinishTime { get; private set; } = -1;

        public bool IsStepStarted { get; private set; }
        public bool IsStepFinished { get; private set; }
        public bool IsStepFaulted { get; private set; }

        protected SequenceStepTools tools;
        
        public void PrepareToStart(SequenceStepTools tools)
        {
            this.tools = tools;
        }

        public void SetStarted()
        {
            StepStartTime = Epoch.Time;
            IsStepStarted = true;
        }

        public virtual async UniTask RunAsync(CancellationToken ct)
        {
            // Completes at once, so marker steps that do not override it finish in the same call.
            await UniTask.CompletedTask;
        }

        public void SetAsFinished()
        {
            StepFinishTime = Epoch.Time;
            IsStepFinished = true;
        }

        public void SetAsFaulted()
        {
            // A fault sets no finish time, so StepFinishTime stays -1 for a faulted step.
            IsStepFaulted = true;
        }

        public virtual void Reset()
        {
            IsStepStarted = false;
            IsStepFinished = false;
            IsStepFaulted = false;
            StepStartTime = -1;
            StepFinishTime = -1;
        }
    }
}
