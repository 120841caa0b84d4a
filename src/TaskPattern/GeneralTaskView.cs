using System;
using System.Collections;
using CoreSequence;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace TaskPattern
{
    /// <summary>
    /// A view over a set of scene elements. Present runs PreparePresent, DoPresent and then adds
    /// the listeners; when DoPresent returns true the subclass calls PresentDone itself once its
    /// delay is over. Dismiss removes the listeners and runs DoDismiss the same way. As a sequence
    /// event handler it ignores every event unless a subclass overrides the handler.
    /// </summary>
    public class GeneralTaskView : ITaskView, ISequenceEventHandler
    {
        public ITaskViewElements Elements { get; protected set; }
        public ITaskViewConfig Config { get; protected set; }
        public Action<ITaskView> ViewEventHandler { get; set; }

        protected Action<ITaskView> _presentDone;
        protected Action<ITaskView> _dismissDone;

        public virtual void Configure(ITaskViewConfig config)
        {
            Config = config;
        }

        public void SetConfig(ITaskViewConfig config)
        {
            Config = config;
        }

        public void SetElements(ITaskViewElements elements)
        {
            Elements = elements;
        }

        //
        // present
        //

        public void Present(Action<ITaskView> presentDone = null)
        {
            _presentDone = presentDone;
            PreparePresent();
            bool hasDelay = DoPresent();
            AddListeners();
            AddInputListeners();
            if (!hasDelay) { PresentDone(); }
        }

        protected virtual void PreparePresent()
        {
        }

        /// <summary>
        /// Return true when the presentation takes time; PresentDone must then be called.
        /// </summary>
        protected virtual bool DoPresent()
        {
            return false;
        }

        protected void PresentDone()
        {
            var done = _presentDone;
            _presentDone = null;
            done?.Invoke(this);
        }

        //
        // dismiss
        //

        public void Dismiss(Action<ITaskView> dismissDone = null)
        {
            _dismissDone = dismissDone;
            RemoveListeners();
            RemoveInputListeners();
            if (!DoDismiss()) { DismissDone(); }
        }

        /// <summary>
        /// Return true when the dismissal takes time; DismissDone must then be called.
        /// </summary>
        protected virtual bool DoDismiss()
        {
            return false;
        }

        protected void DismissDone()
        {
            var done = _dismissDone;
            _dismissDone = null;
            done?.Invoke(this);
        }

        //
        // listeners
        //

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }

        /// <summary>Listeners besides the buttons' (e.g. keys), added after AddListeners.</summary>
        protected virtual void AddInputListeners()
        {
        }

        protected virtual void RemoveInputListeners()
        {
        }

        //
        // delays on the frame loop
        //

        /// <summary>
        /// Runs callback once timeInSeconds of game time have passed, on the elements' coroutines.
        /// Without active elements to run it, the wait runs on the player loop instead and null is
        /// returned.
        /// </summary>
        public virtual Coroutine RunAfterDelay(float timeInSeconds, Action callback)
        {
            var mono = Elements as MonoBehaviour;
            if (mono != null && mono.isActiveAndEnabled)
            {
                return mono.StartCoroutine(RunAfterDelayCoroutine(timeInSeconds, callback));
            }

            RunAfterDelayAsync(timeInSeconds, callback).Forget();
            return null;
        }

        public virtual void CancelCoroutines()
        {
            var mono = Elements as MonoBehaviour;
            if (mono == null) { return; }
            mono.StopAllCoroutines();
        }

        public virtual void CancelCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) { return; }
            var mono = Elements as MonoBehaviour;
            if (mono == null) { return; }
            mono.StopCoroutine(coroutine);
        }

        protected virtual IEnumerator RunAfterDelayCoroutine(float timeInSeconds, Action callback)
        {
            float endTime = Time.time + timeInSeconds;

            // Waits at least one frame, even for a zero delay.
            do
            {
                yield return null;
            } while (Time.time < endTime);

            callback?.Invoke();
        }

        private static async UniTaskVoid RunAfterDelayAsync(float timeInSeconds, Action callback)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(Math.Max(0f, timeInSeconds)), false, PlayerLoopTiming.Update);
            callback?.Invoke();
        }

        /// <summary>
        /// Splits a numbered sequence event id into its name and number: "ShowStimSeq2" and
        /// "ShowStimSeq_2" give ("ShowStimSeq", 2). An id without a trailing number gives the id
        /// and -1.
        /// </summary>
        public static void ParseSequentialId(string id, out string baseId, out int index)
        {
            id = id ?? "";
            int start = id.Length;
            while (start > 0 && char.IsDigit(id[start - 1])) { start--; }

            if (start == id.Length || !int.TryParse(id.Substring(start), out index))
            {
                baseId = id;
                index = -1;
                return;
            }

            baseId = id.Substring(0, start).TrimEnd('_', '-');
        }

        //
        // ISequenceEventHandler
        //

        public virtual void HandleSequenceEvent(ISequenceEvent e)
        {
        }

        public virtual void ShowElement(string key, object content = null)
        {
        }

        public virtual void HideElement(string key)
        {
        }

        public virtual void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
        }

        public virtual void OnSequenceYielded(string key, ISequenceContinueHandle continueHandle)
        {
        }
    }

    /// <summary>
    /// The stimulus view a builder uses when none is set: it shows and hides nothing.
    /// </summary>
    public class DefaultGeneralTaskStimulusView : GeneralTaskView
    {
    }

    /// <summary>
    /// The intro and outro view a builder uses when none is set. It shows its elements while
    /// presented and reports a tap on their button through ViewEventHandler.
    /// </summary>
    public class GeneralTroActivityView : GeneralTaskView
    {
        protected override bool DoPresent()
        {
            (Elements as Component)?.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss()
        {
            (Elements as Component)?.gameObject.SetActive(false);
            return false;
        }

        protected override void AddListeners()
        {
            RemoveListeners();
            DefaultButton()?.onClick.AddListener(() => ViewEventHandler?.Invoke(this));
        }

        protected override void RemoveListeners()
        {
            DefaultButton()?.onClick.RemoveAllListeners();
        }

        private Button DefaultButton()
        {
            var component = Elements as Component;
            if (component == null) { return null; }
            return component.GetComponentInChildren<Button>(true);
        }
    }

    /// <summary>
    /// A response view. A tap on a response button stores its index and reports the view to
    /// ViewEventHandler (its responder) through ResponseDone.
    /// </summary>
    public class GeneralTaskResponseView : GeneralTaskView
    {
        /// <summary>-1 until a button is chosen; reset on every presentation.</summary>
        protected int _selectedButtonNum = -1;

        private GeneralTaskResponseViewElements _responseElements => Elements as GeneralTaskResponseViewElements;

        protected override bool DoPresent()
        {
            if (_responseElements != null && _responseElements.container != null)
            {
                _responseElements.container.gameObject.SetActive(true);
            }

            _selectedButtonNum = -1;
            return false;
        }

        protected override bool DoDismiss()
        {
            if (_responseElements != null && _responseElements.container != null)
            {
                _responseElements.container.gameObject.SetActive(false);
            }

            return false;
        }

        protected override void AddListeners()
        {
            if (_responseElements == null || _responseElements.button == null) { return; }

            // Cleared first, so presenting again does not stack handlers.
            RemoveListeners();
            _responseElements.button.onClick.AddListener(() => TappedButton(0));
        }

        protected override void RemoveListeners()
        {
            if (_responseElements == null || _responseElements.button == null) { return; }
            _responseElements.button.onClick.RemoveAllListeners();
        }

        protected override void AddInputListeners()
        {
            AddKeyboardListeners();
        }

        protected override void RemoveInputListeners()
        {
            RemoveKeyboardListeners();
        }

        protected virtual void AddKeyboardListeners()
        {
        }

        protected virtual void RemoveKeyboardListeners()
        {
        }

        protected virtual void TappedButton(int index)
        {
            _selectedButtonNum = index;
            ResponseDone();
        }

        protected virtual void ResponseDone()
        {
            ViewEventHandler?.Invoke(this);
        }

        public int SelectedIntValue()
        {
            return _selectedButtonNum;
        }

        /// <summary>
        /// Called by responders once they have started, e.g. to enable input only then.
        /// </summary>
        public virtual void ResponderFinishedStartup()
        {
        }

        /// <summary>
        /// Asks the running sequence to stop; views that answer a response step pass it on.
        /// </summary>
        protected virtual void RequestAbort(AbortRequest abortRequest)
        {
        }

        /// <summary>
        /// A stop from outside the trial (the examiner's stop button): RequestAbort.
        /// </summary>
        public void Abort(AbortRequest abortRequest) => RequestAbort(abortRequest);
    }

    /// <summary>
    /// Scene elements of a response view: the container shown while presented and the default
    /// response button.
    /// </summary>
    public class GeneralTaskResponseViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button button;
    }
}
