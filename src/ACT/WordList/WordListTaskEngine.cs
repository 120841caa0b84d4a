/*
 * Runs one ACT word-list stage at a time on this panel and records its results. Each public
 * BeginTask passes the stage's iterator to Begin, which opens a fresh event log and summary,
 * resets the texts and inputs, and starts Run. Run steps through the stage as a nested coroutine,
 * then closes the log, adds the summary to the battery log and advances the battery. The stages
 * share the button flags continued and answer, which the Awake listeners set and the coroutines
 * poll. They also share the microphone fields recording and recordingName, which StartRecording
 * and StopRecording use in pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace ACT.WordList
{
    /// <summary>
    /// The panel of the ACT word-list stages: showing the word list, recognising its words,
    /// recording a free recall, playing a question or story and recording the answer, training
    /// word pairs and recalling them. The recordings of the ACT module play through the clip
    /// player, and the words they speak also show as text. Recordings from the microphone are
    /// saved as WAV files in the user's log folder, Recordings. Each stage writes an event log and
    /// a summary in the battery log, then the battery goes on.
    /// </summary>
    public class WordListTaskEngine : ModePanel
    {
        /// <summary>
        /// The same rate is used to start the microphone and to write the WAV header, so the saved
        /// file plays at the speed it was recorded.
        /// </summary>
        private const int RecordingFrequency = 44100;

        [SerializeField] private Text titleText;
        [SerializeField] private Text bodyText;
        [SerializeField] private Text statusText;
        [SerializeField] private Button continueButton;
        [SerializeField] private Button yesButton;
        [SerializeField] private Button noButton;
        [SerializeField] private InputField responseField;
        [SerializeField] private BGCClipPlayer clipPlayer;

        private GeneralPartLog log;
        private JsonObject summary;
        private double startTime;
        /// <summary>
        /// Set by the Continue listener; each waiting part clears it first, so an earlier click
        /// cannot end the new wait at once.
        /// </summary>
        private bool continued;
        /// <summary>
        /// Null means no answer yet; Recognition resets it before each word and waits until Yes or
        /// No sets it.
        /// </summary>
        private bool? answer;
        /// <summary>
        /// Non-null only while a microphone recording runs; StopRecording and FocusLost set it back
        /// to null.
        /// </summary>
        private AudioClip recording;
        /// <summary>
        /// The stage's log name, used as the prefix of every recording file the stage saves.
        /// </summary>
        private string recordingName;

        private void Awake()
        {
            // The listeners only set flags; the stage coroutines see a click on their next frame.
            continueButton.onClick.AddListener(() => continued = true);
            yesButton.onClick.AddListener(() => answer = true);
            noButton.onClick.AddListener(() => answer = false);
            Label(continueButton, "Continue");
            Label(yesButton, "Yes");
            Label(noButton, "No");
        }

        public void BeginTask(WordListShowWordsStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "WordListShowWords", ShowWords(stageInfo));

        public void BeginTask(WordListRecognitionStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "WordListRecognition", Recognition(stageInfo));

        public void BeginTask(WordListRecallStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "WordListRecall", Recall(stageInfo));

        public void BeginTask(WordListPlayAudioStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "ACTVerbalQuestion", VerbalQuestion(stageInfo));

        public void BeginTask(WordListWordPairStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "ACTWordPairTraining", WordPairTraining(stageInfo));

        public void BeginTask(WordListWordPairRecallStageInfo stageInfo, GlobalRuntimeContext scriptContext) =>
            Begin(stageInfo, scriptContext, "ACTWordPairRecall", WordPairRecall(stageInfo));

        private void Begin(WordListBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext, string logName, IEnumerator stage)
        {
            // The log must exist before the stage starts, because Log writes to it on the stage's
            // first step.
            startTime = Epoch.Time;
            log = LogManager.CreateGeneralLog(logName, stageInfo.Serialize(), scriptContext.Serialize());
            summary = new JsonObject();
            recordingName = logName;
            // Stages that have a TitleText overwrite this label once they start.
            titleText.text = stageInfo.StageLabel ?? "";
            bodyText.text = "";
            statusText.text = "";
            HideInputs();
            StartCoroutine(Run(logName, stage));
        }

        private IEnumerator Run(string logName, IEnumerator stage)
        {
            // Yielding the iterator runs it to its end before the next line, so the End entry
            // always follows the stage's own entries.
            yield return stage;
            HideInputs();
            log.LogJsonObject(new JsonObject { ["Event"] = "End", ["Time"] = Epoch.Time, ["Summary"] = summary });
            log.CloseFile();
            // The battery log receives the same summary object the stage filled, stamped with the
            // time Begin ran.
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, summary);
            BatteryManager.AdvanceBatteryStage();
        }

        private void Log(string eventName, JsonObject data)
        {
            // The event name and time are added to the caller's object, overwriting any Event or
            // Time key it already holds.
            data["Event"] = eventName;
            data["Time"] = Epoch.Time;
            log.LogJsonObject(data);
        }

        #region Stages

        /// <summary>
        /// The stage's words (else the list of its word order), one at a time for WordShowTime ms
        /// with WordBlankTime ms between; without AutoProgress, Continue ends the stage.
        /// </summary>
        private IEnumerator ShowWords(WordListShowWordsStageInfo stage)
        {
            // Blank entries are dropped; when none are left, the fixed list for the word order is
            // used instead.
            List<string> words = stage.Words?.Select(x => x.Word).Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (words == null || words.Count == 0)
            {
                // An unparsable WordOrder string falls back to Trial1.
                words = WordListPicker.GetWordList(WordOrderSerialization.ToWordOrderType(stage.WordOrder)).ToList();
            }

            for (int i = 0; i < words.Count; i++)
            {
                bodyText.text = words[i];
                Log("ShowWord", new JsonObject { ["Index"] = i, ["Word"] = words[i] });
                // Times are in milliseconds; for example, a WordShowTime of 1500 shows each word
                // for 1.5 seconds.
                yield return new WaitForSeconds(stage.WordShowTime / 1000f);
                bodyText.text = "";
                yield return new WaitForSeconds(stage.WordBlankTime / 1000f);
            }

            summary["Words"] = new JsonArray(words.Select(x => (JsonValue)x));
            if (!stage.AutoProgress)
            {
                yield return WaitForContinue();
            }
        }

        /// <summary>
        /// Each word of the stage (else of its recognition order, in the list when it is one of
        /// the list's words) with Yes and No: was it in the list?
        /// </summary>
        private IEnumerator Recognition(WordListRecognitionStageInfo stage)
        {
            // Each stage word keeps its IsCorrect flag as InList; in the fallback order, a word
            // counts as in the list when the picker marks it as fixed.
            List<(string Word, bool InList)> words = stage.Words?.Where(x => !string.IsNullOrEmpty(x.Word)).Select(x => (x.Word, x.IsCorrect)).ToList();
            if (words == null || words.Count == 0)
            {
                words = WordListPicker.GetRecognitionWordList(WordOrderSerialization.ToRecognitionWordOrderType(stage.WordOrder))
                    .Select(x => (x, WordListPicker.IsFixedWord(x))).ToList();
            }

            statusText.text = "Was this word in the list?";
            int correct = 0, hits = 0, falseAlarms = 0;
            for (int i = 0; i < words.Count; i++)
            {
                bodyText.text = words[i].Word;
                answer = null;
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
                float shown = Time.time;
                // Polls each frame; the Yes and No buttons show only while a word waits for its
                // answer.
                yield return new WaitUntil(() => answer != null);
                yesButton.gameObject.SetActive(false);
                noButton.gameObject.SetActive(false);

                // Example: with 10 of 20 words in the list, answering Yes to 8 listed words and to
                // 2 unlisted ones gives 8 hits, 2 false alarms and 16 correct, since the 8
                // remaining No answers to unlisted words are also correct.
                bool isCorrect = answer == words[i].InList;
                correct += isCorrect ? 1 : 0;
                hits += answer == true && words[i].InList ? 1 : 0;
                falseAlarms += answer == true && !words[i].InList ? 1 : 0;
                Log("Answer", new JsonObject
                {
                    ["Index"] = i,
                    ["Word"] = words[i].Word,
                    ["InList"] = words[i].InList,
                    ["Answer"] = answer == true ? "Yes" : "No",
                    ["Correct"] = isCorrect,
                    ["ResponseTime"] = Time.time - shown
                });
            }

            summary["WordCount"] = words.Count;
            summary["Correct"] = correct;
            summary["Hits"] = hits;
            summary["FalseAlarms"] = falseAlarms;
        }

        /// <summary>
        /// After the countdown, records until RecallTimeLimit seconds or Continue, which shows
        /// after ShowDoneButtonDelay seconds.
        /// </summary>
        private IEnumerator Recall(WordListRecallStageInfo stage)
        {
            titleText.text = stage.TitleText ?? "";
            bodyText.text = stage.InstructionsText ?? "";
            yield return Countdown(stage.CountdownType);
            // RecallTimeLimit caps the recording, and ShowDoneButtonDelay is how long the user
            // waits before Continue appears.
            yield return Record(stage.RecallTimeLimit, stage.ShowDoneButtonDelay, "Recording", "Recall");
        }

        /// <summary>
        /// Plays the question or story, counts down, records for MinimumRecordingTime to
        /// MaximumRecordingTime seconds (Continue ends it after the minimum), then shows the
        /// completed text until Continue.
        /// </summary>
        private IEnumerator VerbalQuestion(WordListPlayAudioStageInfo stage)
        {
            titleText.text = stage.TitleText ?? "";
            statusText.text = stage.PlaybackText ?? "";
            // Shows the recording's name while it plays; any other audio type, or none, shows an
            // empty text.
            bodyText.text = stage.AudioType switch
            {
                ACTQuestionAudioType question => question.QuestionName,
                ACTStoryAudioType story => story.StoryName,
                _ => ""
            };
            summary["Recording"] = bodyText.text;
            // A null AudioType passes a null stream, and Play then returns at once.
            yield return Play(stage.AudioType?.AudioStream);
            yield return Countdown(stage.CountdownType);
            bodyText.text = "";
            // MinimumRecordingTime becomes the delay before Continue appears, so the user cannot
            // stop the answer earlier.
            yield return Record(stage.MaximumRecordingTime, stage.MinimumRecordingTime, stage.RecordingText, "Answer");
            statusText.text = stage.CompletedText ?? "";
            yield return WaitForContinue();
        }

        /// <summary>
        /// Plays each pair of the order: the cue, TimeBetweenWordsMS, the word that goes with it,
        /// then TimeBetweenPairsMS.
        /// </summary>
        private IEnumerator WordPairTraining(WordListWordPairStageInfo stage)
        {
            titleText.text = stage.TitleText ?? "";
            statusText.text = stage.PlaybackText ?? "";
            List<ACTWordPair> pairs = ACTLibrary.Instance.GetWordPairs(stage.WordPairOrder);
            for (int i = 0; i < pairs.Count; i++)
            {
                bodyText.text = pairs[i].Cue;
                yield return Play(pairs[i].CueTrack);
                yield return new WaitForSeconds(stage.TimeBetweenWordsMS / 1000f);
                // The cue stays shown while the target is added after it, for example "cue -
                // target".
                bodyText.text = pairs[i].Cue + " - " + pairs[i].Target;
                yield return Play(pairs[i].TargetTrack);
                Log("Pair", new JsonObject { ["Index"] = i, ["Cue"] = pairs[i].Cue, ["Word"] = pairs[i].Target });
                // The text is cleared only after the gap between pairs, so each pair stays visible
                // during that gap.
                yield return new WaitForSeconds(stage.TimeBetweenPairsMS / 1000f);
                bodyText.text = "";
            }

            summary["WordPairOrder"] = stage.WordPairOrder ?? "";
            summary["PairCount"] = pairs.Count;
        }

        /// <summary>
        /// For each pair of the order: plays the cue, waits PlaybackSilenceTime, then records the
        /// answer for RecordTime; what the answer field holds then (the word the user said, typed
        /// in) is scored against the pair's word. Between pairs, Continue when the stage asks.
        /// </summary>
        private IEnumerator WordPairRecall(WordListWordPairRecallStageInfo stage)
        {
            titleText.text = stage.TitleText ?? "";
            List<ACTWordPair> pairs = ACTLibrary.Instance.GetWordPairs(stage.WordPairOrder);
            int correct = 0;
            for (int i = 0; i < pairs.Count; i++)
            {
                statusText.text = stage.PlaybackText ?? "";
                bodyText.text = pairs[i].Cue;
                yield return Play(pairs[i].CueTrack);
                yield return new WaitForSeconds(stage.PlaybackSilenceTime / 1000f);

                statusText.text = stage.RecordingText ?? "";
                responseField.text = "";
                responseField.gameObject.SetActive(true);
                // The clip is rounded up to whole seconds so the wait below fits in it; for
                // example, 2500 ms gives a 3-second clip for a 2.5-second wait.
                StartRecording(Mathf.CeilToInt(stage.RecordTime / 1000f));
                yield return new WaitForSeconds(stage.RecordTime / 1000f);
                // Files are named with a 1-based pair number, so the first pair's file contains
                // Pair1.
                string file = StopRecording("Pair" + (i + 1));
                string response = responseField.text.Trim();
                responseField.gameObject.SetActive(false);

                // The typed text is trimmed and compared ignoring case, so " Apple" matches
                // "apple".
                bool isCorrect = string.Equals(response, pairs[i].Target, StringComparison.OrdinalIgnoreCase);
                correct += isCorrect ? 1 : 0;
                Log("Answer", new JsonObject
                {
                    ["Index"] = i,
                    ["Cue"] = pairs[i].Cue,
                    ["Word"] = pairs[i].Target,
                    ["Response"] = response,
                    ["Correct"] = isCorrect,
                    ["RecordingFile"] = file
                });

                // No pause follows the last pair, and only the continue-button behavior pauses at
                // all.
                if (i < pairs.Count - 1 && stage.BetweenPairsBehavior is BetweenPairsBehaviorContinueButton continueBehavior)
                {
                    bodyText.text = "";
                    statusText.text = "";
                    yield return WaitForContinue();
                    yield return new WaitForSeconds(continueBehavior.PostContinueWaitTime / 1000f);
                }
            }

            summary["WordPairOrder"] = stage.WordPairOrder ?? "";
            summary["PairCount"] = pairs.Count;
            summary["Correct"] = correct;
        }

        #endregion

        #region Parts

        private IEnumerator Countdown(ICountdownType countdown)
        {
            // A null countdown type counts as 0; for example, 3 shows 3, 2 and 1, each for one
            // second, then clears the status text.
            for (int seconds = countdown?.GetCountdownSeconds() ?? 0; seconds > 0; seconds--)
            {
                statusText.text = seconds.ToString();
                yield return new WaitForSeconds(1);
            }
            statusText.text = "";
        }

        private IEnumerator Play(IBGCStream stream)
        {
            if (stream == null)
            {
                yield break;
            }
            clipPlayer.PlayStream(stream, false);
            // Polling begins the frame after PlayStream, not in the frame it is called.
            yield return null;
            while (clipPlayer.IsPlaying)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Records for up to maxSeconds; Continue shows after continueAfterSeconds and ends it.
        /// </summary>
        private IEnumerator Record(int maxSeconds, int continueAfterSeconds, string text, string name)
        {
            statusText.text = text ?? "";
            StartRecording(maxSeconds);
            float start = Time.time;
            continued = false;
            // Example: with maxSeconds 60 and continueAfterSeconds 10, Continue appears after 10
            // seconds and the recording ends at 60 seconds or on a click. When
            // continueAfterSeconds is at least maxSeconds, Continue never shows.
            while (Time.time - start < maxSeconds && !continued)
            {
                continueButton.gameObject.SetActive(Time.time - start >= continueAfterSeconds);
                yield return null;
            }
            continueButton.gameObject.SetActive(false);
            // Each call overwrites these keys, so the summary keeps only the stage's last
            // recording.
            summary["RecordingTime"] = Time.time - start;
            summary["RecordingFile"] = StopRecording(name);
        }

        private IEnumerator WaitForContinue()
        {
            continued = false;
            continueButton.gameObject.SetActive(true);
            yield return new WaitUntil(() => continued);
            continueButton.gameObject.SetActive(false);
        }

        private void StartRecording(int seconds)
        {
            // The clip length is at least one second, so a zero or negative time still starts a
            // recording.
            recording = Microphone.Start(null, false, Mathf.Max(1, seconds), RecordingFrequency);
        }

        /// <summary>Saves what was recorded; the file's name, empty when nothing was.</summary>
        private string StopRecording(string name)
        {
            // The position is read before End, while it still marks how far the running recording
            // got.
            int samples = Microphone.GetPosition(null);
            Microphone.End(null);
            if (recording == null)
            {
                return "";
            }

            // The buffer holds only the recorded samples, so the saved file stops where recording
            // stopped rather than at the clip's full length.
            var data = new float[samples * recording.channels];
            recording.GetData(data, 0);
            recording = null;
            string directory = Path.Combine(LogManager.UserLogDirectory, "Recordings");
            Directory.CreateDirectory(directory);
            // The timestamp includes milliseconds, so two files saved in the same second still get
            // different names.
            string file = $"{recordingName}_{name}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.wav";
            WaveEncoding.SaveFile(Path.Combine(directory, file), 1, RecordingFrequency, data, true);
            return file;
        }

        private void HideInputs()
        {
            continueButton.gameObject.SetActive(false);
            yesButton.gameObject.SetActive(false);
            noButton.gameObject.SetActive(false);
            responseField.gameObject.SetActive(false);
        }

        private static void Label(Button button, string label)
        {
            // The search includes inactive children; a new Text child is made only when the button
            // has none.
            Text text = button.GetComponentInChildren<Text>(true);
            if (text == null)
            {
                text = new GameObject("Text").AddComponent<Text>();
                text.transform.SetParent(button.transform, false);
            }
            text.text = label;
        }

        #endregion

        public override void FocusAcquired()
        {
            HideInputs();
        }

        public override void FocusLost()
        {
            // Stopping the coroutines ends the stage before Run logs its End entry or advances the
            // battery.
            StopAllCoroutines();
            if (recording != null)
            {
                Microphone.End(null);
                recording = null;
            }
        }
    }
}
