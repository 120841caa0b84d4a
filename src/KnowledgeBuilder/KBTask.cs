/*
 * Runs the quiz as a chain of callbacks. Begin opens the trial log and starts the first trial,
 * which shows a question and wires the choice buttons. A click disables them, logs the answer,
 * gives the algorithm the result and presents feedback, and dismissing the feedback starts the
 * next trial. When the algorithm reports done, End hides the views, writes the summary to the
 * battery log, closes the trial log and calls back. Configure has to run before Begin. Every value
 * the algorithm returns is cast to KBDifficultyAlgorithmValue, so any other type throws.
 */
using System;
using LightJson;
using UnityEngine.UI;

using KBGeneralTask.Algorithm;
using KBGeneralTask.Task;
using KBGeneralTask.Trial;
using TMPro;

namespace KnowledgeBuilder
{
    /// <summary>
    /// The quiz: each trial asks a question of the algorithm's level, takes the click on one of
    /// the choices A to D, shows whether it was right with the question's facts, and gives the
    /// algorithm the result; when the algorithm is done, the summary is logged and the task ends.
    /// Each answer is a row of the trial log.
    /// </summary>
    public class KBTask : IGeneralTaskController
    {
        private KBBuilderConfig _config;
        private IGeneralAlgorithm _algorithm;
        private ITrialFeedback _trialFeedback;
        private Action<IGeneralTaskController> _done;

        private KBTrialRecord _trial;
        /// <summary>
        /// Round and level come from the algorithm's value at each trial; the two counters add up
        /// across all trials for the summary's percentage.
        /// </summary>
        private int _round;
        private int _level;
        private int _questions;
        private int _correctAnswers;

        private GeneralPartLog _trialLog;
        private double _startTime;

        public KBTask Configure(KBBuilderConfig config, IGeneralAlgorithm algorithm, ITrialFeedback trialFeedback)
        {
            _config = config;
            _algorithm = algorithm;
            _trialFeedback = trialFeedback;
            return this;
        }

        public void Begin(Action<IGeneralTaskController> done)
        {
            _done = done;
            _startTime = LogManager.NowMilliseconds();
            _trialLog = LogManager.CreateGeneralLog("KnowledgeBuilderTrial", new JsonObject
            {
                { "Trials", _config.dataSource.GetStageInfoTrial() },
                { "Rounds", _config.dataSource.GetStageInfoSets() },
                { "PassThreshold", _config.dataSource.GetStageInfoPassThreshold() },
                { "FailThreshold", _config.dataSource.GetStageInfoFailThreshold() }
            });
            // BeginTrial checks IsDone first, so an algorithm that is done from the start ends the
            // task with no question and a summary of 0 questions.
            BeginTrial();
        }

        private void BeginTrial()
        {
            if (_algorithm.IsDone())
            {
                End();
                return;
            }

            // TrialIndex becomes the round and DifficultyIndex the level, and SequenceIndex picks
            // the question within that level.
            var value = (KBDifficultyAlgorithmValue)_algorithm.GetValue();
            _round = value.TrialIndex;
            _level = value.DifficultyIndex;
            _trial = _config.dataSource.Question(_level, value.SequenceIndex);
            // Image returns null for a missing or non-numeric picture number, and PresentPrompt
            // then hides the picture.
            if (_config.imagesDataSource != null)
            {
                _trial.image = _config.imagesDataSource.Image(_trial.prompt.imageName);
            }

            PresentPrompt();
            PresentChoices();
        }

        private void PresentPrompt()
        {
            KBPromptElements prompt = _config.promptElements;
            prompt.gameObject.SetActive(true);
            prompt.topicText.text = _trial.prompt.promptTopicText;
            prompt.promptText.text = _trial.prompt.promptText;
            prompt.promptImage.sprite = _trial.image?.sprite;
            prompt.promptImage.gameObject.SetActive(_trial.image?.sprite != null);
        }

        private void PresentChoices()
        {
            _config.choicesElements.gameObject.SetActive(true);
            // Choices are read by button index, so each question needs at least as many choices as
            // there are buttons.
            for (int i = 0; i < _config.choicesElements.choiceButtons.Count; i++)
            {
                Button button = _config.choicesElements.choiceButtons[i];
                KBChoiceRecord choice = _trial.choices[i];
                TMP_Text label = button.GetComponentInChildren<TMP_Text>();
                if (label != null) label.text = $"{choice.choiceIndexLabel}. {choice.choiceText}";
                // Each lambda gets its own copy of the index; capturing i would hand every button
                // the loop's final value.
                int index = i;
                button.interactable = true;
                // The same buttons are reused every trial, so the old handler is removed before
                // the new one is added.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => ChoiceSelected(index));
            }
        }

        /// <summary>
        /// The choices stay on screen under the feedback but take no further click.
        /// </summary>
        private void ChoiceSelected(int index)
        {
            // Handlers go at once, so a second click in the same trial can't be scored again.
            foreach (Button button in _config.choicesElements.choiceButtons)
            {
                button.onClick.RemoveAllListeners();
                button.interactable = false;
            }

            bool isCorrect = index == _trial.correctChoice;
            _questions += 1;
            _correctAnswers += isCorrect ? 1 : 0;
            LogTrial(index, isCorrect);
            // The result goes in before the feedback, so the BeginTrial that runs after dismissal
            // reads the updated value.
            _algorithm.SetResult(new KBDifficultyAlgorithmResult { selectedNumber = index, isCorrect = isCorrect });

            // For a wrong answer where choice B, "Paris", is correct, the message reads "Wrong.
            // The answer is B. Paris".
            KBChoiceRecord correct = _trial.choices[_trial.correctChoice];
            _trialFeedback.PresentTrialFeedback(new KBTrialFeedbackProperties
            {
                viewElements = _config.trialFeedbackViewElements,
                feedbackMessage = isCorrect ? "Right!" : $"Wrong. The answer is {correct.choiceIndexLabel}. {correct.choiceText}",
                infoText = _trial.info,
                isCorrect = isCorrect,
                correctIndex = _trial.correctChoice
            }, feedback => BeginTrial());
        }

        private void LogTrial(int index, bool isCorrect)
        {
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Round", _round },
                { "Level", _level },
                { "Topic", _trial.prompt.promptTopicText },
                { "TopicID", _trial.prompt.topicID },
                { "Question", _trial.prompt.promptText },
                { "Choice", _trial.choices[index].choiceIndexLabel },
                { "CorrectChoice", _trial.choices[_trial.correctChoice].choiceIndexLabel },
                { "Correct", isCorrect },
                { "Time", LogManager.NowMilliseconds() }
            });
        }

        private void End()
        {
            _config.promptElements.gameObject.SetActive(false);
            _config.choicesElements.gameObject.SetActive(false);

            // PercentCorrect for 7 right out of 10 is 70.0; with 0 questions the guard gives 0
            // instead of NaN.
            var value = (KBDifficultyAlgorithmValue)_algorithm.GetValue();
            LogManager.GetBatteryLog().LogJsonObject("KnowledgeBuilderSummary", _startTime, new JsonObject
            {
                { "Rounds", value.TrialIndex },
                { "FinalLevel", value.DifficultyIndex },
                { "Questions", _questions },
                { "PercentCorrect", _questions == 0 ? 0 : 100.0 * _correctAnswers / _questions }
            });
            _trialLog.CloseFile();

            _done?.Invoke(this);
        }
    }
}
