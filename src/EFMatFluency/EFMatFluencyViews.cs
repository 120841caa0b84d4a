using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using CoreSequence;
using EFMat;
using NewMuri;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency
{
    public class EFMatFluencyTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public EFMatFluencyStimulusViewElements stimulusViewElements;
        public EFMatFluencyResponseViewElements responseViewElements;
        /// <summary>The countdown of a timed block, in whole seconds.</summary>
        public Text timerText;
    }

    /// <summary>
    /// The block's view. A timed block (a config with an assessmentTimer) counts down from the
    /// first trial on, showing the seconds left when the config asks for it.
    /// </summary>
    public class EFMatFluencyTaskView : GeneralTaskView, ITrialLifecycleDelegate
    {
        private EFMatFluencyTaskViewElements _elements => Elements as EFMatFluencyTaskViewElements;
        private EFMatFluencyTaskViewConfig _config => Config as EFMatFluencyTaskViewConfig;

        private float _startTime = -1;
        private Coroutine _countdown;

        private bool Timed => _config != null && _config.assessmentTimer > 0;

        /// <summary>Seconds left of a timed block that has begun; without a countdown, all the time in the world.</summary>
        public float RemainingSeconds =>
            !Timed ? float.MaxValue : _startTime < 0 ? _config.assessmentTimer : Mathf.Max(0, _config.assessmentTimer - (Time.time - _startTime));

        public bool TimeIsUp => Timed && _startTime >= 0 && RemainingSeconds <= 0;

        protected override bool DoPresent()
        {
            _startTime = -1;
            _elements.container.gameObject.SetActive(true);
            _elements.timerText.gameObject.SetActive(Timed && _config.showTimer);
            ShowRemaining();
            return false;
        }

        protected override bool DoDismiss()
        {
            CancelCoroutine(_countdown);
            _countdown = null;
            _elements.timerText.gameObject.SetActive(false);
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public void TrialWillRun(ITaskTrial trial)
        {
            if (!Timed || _startTime >= 0) return;
            _startTime = Time.time;
            if (_config.showTimer) _countdown = _elements.StartCoroutine(Countdown());
        }

        public void TrialDidRun(ITaskTrial trial)
        {
        }

        private IEnumerator Countdown()
        {
            while (!TimeIsUp)
            {
                ShowRemaining();
                yield return null;
            }
            ShowRemaining();
        }

        private void ShowRemaining()
        {
            if (Timed) _elements.timerText.text = Mathf.CeilToInt(RemainingSeconds).ToString();
        }
    }

    /// <summary>The view of the assessment-only run.</summary>
    public class EFMatFluencyTaskOnlyView : EFMatFluencyTaskView
    {
    }

    public class EFMatFluencyStimulusViewConfig : ITaskViewConfig
    {
        public EFMatFluencyDatasetItem item;
    }

    public class EFMatFluencyStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        /// <summary>Shows the problem, e.g. "4 x 3".</summary>
        public Text problemText;
    }

    /// <summary>Shows the trial's problem as "num1 op num2" while the sequence asks for it.</summary>
    public class EFMatFluencyStimulusView : GeneralTaskView
    {
        protected EFMatFluencyStimulusViewElements _elements => Elements as EFMatFluencyStimulusViewElements;
        private EFMatFluencyStimulusViewConfig _config => Config as EFMatFluencyStimulusViewConfig;

        public static string ProblemText(EFMatFluencyDatasetItem item)
        {
            return $"{item.num1} {item.operationSymbol} {item.num2}";
        }

        public override void ShowElement(string key, object content = null)
        {
            if (key != "stim") return;
            _elements.problemText.text = ProblemText(_config.item);
            _elements.container.gameObject.SetActive(true);
        }

        public override void HideElement(string key)
        {
            if (key == "stim") _elements.container.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The practice's problem view, which also shows whether the answer was right: the practice
    /// feedback panel and, as the stage's feedback settings say, the feedback icon.
    /// </summary>
    public class EFMatFluencyPracticeStimulusView : EFMatFluencyStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public MuriFeedbackViewElements feedbackElements;
        public MuriFeedbackSettings feedbackSettings;

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            var feedback = properties as EFMatFluencyFeedbackProperties;
            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedback.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedback.isCorrect);
            if (feedbackSettings != null && feedbackSettings.ShouldShowFeedback(feedback.isCorrect))
            {
                feedbackElements.ShowElement(feedback.isCorrect, feedbackSettings.Emoji);
            }
            RunAfterDelay(feedback.duration, () =>
            {
                practiceFeedbackElements.correct.gameObject.SetActive(false);
                practiceFeedbackElements.incorrect.gameObject.SetActive(false);
                practiceFeedbackElements.container.gameObject.SetActive(false);
                feedbackElements.HideElements();
                done?.Invoke(this);
            });
        }
    }

    public class EFMatFluencyResponseViewElements : GeneralTaskResponseViewElements
    {
        /// <summary>Where the answer is typed; Return, or the view's button, submits it.</summary>
        public InputField answerField;
    }

    /// <summary>
    /// Takes the answer as typed digits: while the sequence asks for it, the field is cleared and
    /// focused, and a non-empty answer submitted by Return or the button is the response.
    /// </summary>
    public class EFMatFluencyResponseView : GeneralTaskResponseView
    {
        private EFMatFluencyResponseViewElements _elements => Elements as EFMatFluencyResponseViewElements;
        private ISequenceResponseHandle<string> _responseHandle;

        protected override void AddListeners()
        {
            RemoveListeners();
            _elements.button.onClick.AddListener(Submit);
            _elements.answerField.onSubmit.AddListener(text => Submit());
        }

        protected override void RemoveListeners()
        {
            _elements.button.onClick.RemoveAllListeners();
            _elements.answerField.onSubmit.RemoveAllListeners();
        }

        private void Submit()
        {
            string answer = _elements.answerField.text.Trim();
            if (answer.Length == 0 || _responseHandle == null)
            {
                // Nothing to answer with yet: the field keeps the focus.
                _elements.answerField.ActivateInputField();
                return;
            }
            var handle = _responseHandle;
            _responseHandle = null;
            handle.Respond(answer);
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            _responseHandle = (ISequenceResponseHandle<string>)responseHandle;
        }

        public override void ShowElement(string key, object content = null)
        {
            if (key != "resp") return;
            _elements.container.gameObject.SetActive(true);
            _elements.answerField.text = "";
            _elements.answerField.interactable = true;
            _elements.answerField.ActivateInputField();
        }

        public override void HideElement(string key)
        {
            if (key != "resp") return;
            _responseHandle = null;
            _elements.answerField.DeactivateInputField();
            _elements.answerField.interactable = false;
            _elements.container.gameObject.SetActive(false);
        }
    }

    public class EFMatFluencyPracticeResponseView : EFMatFluencyResponseView
    {
    }

    /// <summary>The tutorial's stimulus and response view: the tutorial shows no trials of its own.</summary>
    public class EFMatFluencyTutorialResponseView : GeneralTaskResponseView
    {
    }

    /// <summary>The fluency panel's stimulus set; the problems are drawn as text.</summary>
    public class EFMatFluencyStimulusSet : ScriptableObject
    {
    }

    /// <summary>Supplies the fluency mock trial view, created once.</summary>
    public class EFMatFluencyMockTrialProvider : MockTrialProvider
    {
    }

    /// <summary>Creates the fluency tutorial activity once and reuses it afterwards.</summary>
    public class EFMatFluencyMockTrialActivityProivder : MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new MockTrialActivity();
            }
        }
    }
}
