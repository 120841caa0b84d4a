/*
 * Runs the stimulus–response task on top of GeneralTask. For each step, NextTrial asks the item
 * configurator for the next item using the sequence index and the previous trial's correctness. It
 * then gives the trial, response view and stimulus view fresh configs built from the shared task
 * config; returning null ends the trials. EvaluateTrial turns the sequence output into a result.
 * It resolves the selected index, logs the selected and correct labels, queues recording paths,
 * and counts wrong answers. The result then feeds the feedback properties, the loggers and the
 * accumulator. Config, configurator, loggers and accumulator are reached by as-casting base
 * members, so they must be the matching concrete types.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.DataSource.ResponseData;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Timing;
using SimpleStimulusResponse.Task.Trial;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Task
{
    public class
        SimpleStimulusResponseTask : GeneralTask
    {
        /// <summary>
        /// Incremented in EvaluateTrial for every incorrect trial; read by FailedRemdedial and
        /// reported by TaskOutput.
        /// </summary>
        protected int wrongAnswers = 0;
        
        /// <summary>
        /// Used as the summary logger's log name in SetupLoggers; both constructors set it.
        /// </summary>
        public string StageName = "SimpleStimulusResponseTask";
        
        protected SimpleStimulusResponseTaskItemConfigurator _itemConfigurator =>
            ItemConfigurator as SimpleStimulusResponseTaskItemConfigurator;

        protected SimpleStimulusResponseTaskConfig _taskConfig => Config as SimpleStimulusResponseTaskConfig;

        /// <summary>
        /// Collects every non-empty recording path returned by a response; nothing in this class
        /// removes entries.
        /// </summary>
        public List<string> MicrophoneRecordingsToUpload = new List<string>();

        // Constructor (can adjust as needed)
        public SimpleStimulusResponseTask ( )
        {
            StageName = "SimpleStimulusResponseTask";
        }

        public SimpleStimulusResponseTask ( string stageName )
        {
            StageName = stageName;
        }


        protected override ITaskTrialResult EvaluateTrial ( ITaskTrial trial, ITaskTrialOutput trialOutput )
        {
            // Response.Value is a pair: Item1 is the chosen response index and Item2 a recording
            // path that may be empty.
            var output = SequenceOutput(trialOutput) as SimpleStimulusResponseTrialSequenceOutput;
            var responseResult = output.Response;
            var timedOut = responseResult.TimedOut;
            // A timed-out response step holds the default value (index 0), so a timeout selects none.
            var selected = timedOut ? -1 : responseResult.Value.Item1;

            

            // Grab the recording path if it exists and add it to the list of recordings to upload
            if (!string.IsNullOrEmpty(responseResult.Value.Item2))
            {
                MicrophoneRecordingsToUpload.Add(responseResult.Value.Item2);
            }

            // With no prepared response data, every answer is treated like a timeout, so the list
            // below is never indexed while empty.
            if (_itemConfigurator.PreparedResponseData.Count == 0) {
                selected = -1;
            }
            // Determine what the selected value is based on the clicked button
            if ( selected == -1 )
            {
                _taskConfig.TrialEventLogger.LogEvent(
					"selectedLabel",
					new SimpleStimulusResponseValueEvent("Timed Out")
				);
            }
            else 
            {
                // Button responses log their label and microphone responses log a placeholder; any
                // other data type logs no selected label.
                var buttonData = _itemConfigurator.PreparedResponseData[selected] as SimpleStimulusResponseButtonResponseData;

                if (buttonData != null)
                {
                    _taskConfig.TrialEventLogger.LogEvent(
                        "selectedLabel",
                        new SimpleStimulusResponseValueEvent(buttonData.LabelResource.Label)
                    );
                }
                // If the item is a microphone response...
                else if (_itemConfigurator.PreparedResponseData[selected] is SimpleStimulusResponseMicrophoneResponseData micData)
                {
                    _taskConfig.TrialEventLogger.LogEvent(
                        "selectedLabel",
                        new SimpleStimulusResponseValueEvent("<Microphone Recording>")
                    );
                }

				
            }
            
            // IsCorrect also logs the validation time and the correct labels, so it runs for every
            // trial, including timeouts.
            var correct = IsCorrect(timedOut, selected);

            var result = new SimpleStimulusResponseTaskTrialResult
            { 
                isCorrect = correct,
                timedOut = timedOut,
                selectedIndex = selected,
                
                responseStartTime = responseResult.StartTime,
                responseStartTimeHW = responseResult.StartTimeHardware,
                responseTime = responseResult.ResponseTime,
                responseTimeHW = responseResult.ResponseTimeHardware,
                
                displayed = new List<string>(),
                
                recordingPath = responseResult.Value.Item2
            };
            
            // A timeout always counts here, because IsCorrect returns false whenever timedOut is
            // true.
            if (!correct)
            {
                this.wrongAnswers++;
            }
            

            // Runs after this trial's events have been logged and just before the result is
            // returned.
            _taskConfig.TrialEventLogger.ReceiveInstructions(_taskConfig.LoggingConfig.trialInstructions);
            return result;
        }

        protected virtual bool IsCorrect ( bool timedOut, int selected )
        {
            // Short-circuits, so the dataset's evaluator is never called for a timeout. It can
            // still receive -1 when no response data was prepared.
            var isCor = !timedOut && _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator, selected);

            _taskConfig.TrialEventLogger.LogEvent(
				"validation",
				new SimpleStimulusResponseTimeEvent(RALNOFEN.Utility.Epoch.Time)
			);

            // Joins the labels of every correct button; for example, correct "red" and "blue"
            // buttons give "red, blue". Microphone data add nothing.
            var s = string.Join(", ",
                _itemConfigurator.PreparedResponseData.OfType<SimpleStimulusResponseButtonResponseData>()
                    .Where(button => button.IsCorrect)
                    .Select(button => button.LabelResource.Label)
            );

            _taskConfig.TrialEventLogger.LogEvent(
				"correctLabel(s)",
				new SimpleStimulusResponseValueEvent(s)
			);
            
            return isCor;
        }

        /// <summary>
        /// Requires Algorithm to be an InfiniteSequenceAlgorithm whose current value is an
        /// InfiniteSequenceAlgorithmValue; otherwise the cast yields null.
        /// </summary>
        private int TrialNumber => ((Algorithm as InfiniteSequenceAlgorithm).GetValue() as InfiniteSequenceAlgorithmValue).SequenceIndex;

        public int GetTrialIndex ( ) =>
            TrialNumber;

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties ( ITaskTrialOutput trialOutput, ITaskTrialResult trialResult )
        {
            // This is a direct cast rather than the as-casts used elsewhere, so a result of any
            // other type throws here.
            SimpleStimulusResponseTaskTrialResult typedTrialResult = (SimpleStimulusResponseTaskTrialResult)trialResult;

            return new SimpleStimulusResponseTaskFeedbackProperties
            {
                timingConfig = _taskConfig.TimingConfig as SimpleStimulusResponseTaskTimingConfig,
                timedOut = typedTrialResult.timedOut,
                isCorrect = typedTrialResult.isCorrect,
                selectedIndex = typedTrialResult.selectedIndex,
                
                isPractice = _taskConfig.IsPractice,
                
                feedbackOptions = _taskConfig.FeedbackOptions
                
            };
        }

        /// <summary>
        /// Only remedial runs can fail. For example, with MaxIncorrect 2 the run fails at the third
        /// wrong answer.
        /// </summary>
        public bool FailedRemdedial()
        {
            if (!_taskConfig.IsRemedial) return false;
            return wrongAnswers > _taskConfig.MaxIncorrect;
        }

        protected override ITaskTrial NextTrial ( ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue )
        {
            // Before any trial has been evaluated TrialResult is null, so the first update passes
            // isCorrect as true.
            _itemConfigurator.UpdateConfiguration(
                new SimpleStimulusResponseTaskItemConfiguratorParams
                {
                    trialIndex = (algorithmValue as InfiniteSequenceAlgorithmValue).SequenceIndex,
                    isCorrect = (TrialResult as SimpleStimulusResponseTaskTrialResult)?.isCorrect ?? true
                }
            );


            

            // Returning null tells the base task that no trial is left.
            if (!_itemConfigurator.HasTrial) return null;
            
            // The trial is configured first; each view is configured only if the trial has one,
            // because of the null-conditional calls.
            currentTrial.Configure(NextTrialConfig());
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        protected virtual SimpleStimulusResponseTrialConfig NextTrialConfig ( )
        {
            return new SimpleStimulusResponseTrialConfig
            {
                timingConfig = _taskConfig.TimingConfig as SimpleStimulusResponseTaskTimingConfig
            };
        }

        /// <summary>
        /// Built fresh for each trial, so itemConfig holds the Stim that the configurator produced
        /// in the latest UpdateConfiguration.
        /// </summary>
        protected virtual SimpleStimulusResponseTaskStimulusViewConfig NextStimulusViewConfig ( )
        {
            return new SimpleStimulusResponseTaskStimulusViewConfig
            {
                trialEventLogger = _taskConfig.TrialEventLogger,
				itemConfig = _itemConfigurator.Stim,
				timingConfig = _taskConfig.TimingConfig as SimpleStimulusResponseTaskTimingConfig,
				practiceFeedbackConfig = _taskConfig.PracticeFeedbackConfig,
				assessmentFeedbackConfig = _taskConfig.AssessmentFeedbackConfig,
				stimulusOptions = _taskConfig.StimulusOptions,
				renderMode = _taskConfig.RenderMode
            };
        }

        protected virtual SimpleStimulusResponseTaskResponseViewConfig NextResponseViewConfig ( )
        {
            return new SimpleStimulusResponseTaskResponseViewConfig
            {
                trialEventLogger = _taskConfig.TrialEventLogger,
                responseData = _itemConfigurator.PreparedResponseData,
                practiceFeedbackConfig = _taskConfig.PracticeFeedbackConfig,
                assessmentFeedbackConfig = _taskConfig.AssessmentFeedbackConfig,
                responseOptions = _taskConfig.ResponseOptions,
                renderMode = _taskConfig.RenderMode,
                timingConfig = _taskConfig.TimingConfig as SimpleStimulusResponseTaskTimingConfig,
                hideResponseButtonLabel = _taskConfig.HideResponseButtonLabel
            };
        }

        /// <summary>
        /// The configurator and config are handed over before AddResults on every trial, so the
        /// logger sees the current item.
        /// </summary>
        protected override void LogTrialOutput ( ITaskTrialOutput trialOutput )
        {
            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).SetItemAndTaskConfigurator(this._itemConfigurator, this._taskConfig);
            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// The log names and start time are always set. Without LoggingMeta, the method returns
        /// before the trial logger gets event loggers, serialized stage info or a logging config.
        /// </summary>
        protected override void SetupLoggers ( )
        {
            (TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).logName = this.StageName;
            (TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).logFileName = _taskConfig.LogFileName;
            (TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).startTime = RALNOFEN.Utility.Epoch.Time;

            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).logName = _taskConfig.LogFileName + "Trial";
            var meta = (_taskConfig as ISimpleStimulusResponseTaskHasLoggingMeta)?.LoggingMeta;
            if ( meta == null ) return;

            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).SetEventLoggers(
                _taskConfig.BeginEventLogger as SimpleStimulusResponseEventLogger,
                _taskConfig.TrialEventLogger as SimpleStimulusResponseEventLogger,
                _taskConfig.EndEventLogger as SimpleStimulusResponseEventLogger
            );

            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).SetSerializedStageInfoAndScriptContext(meta.serializedBatteryStageInfo, meta.serializedScriptingContext);
            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).SetLoggingConfig(_taskConfig.LoggingConfig);
			

			(TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).SetSerializedParameters(meta.serializedBatteryStageInfo);
            (TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).SetSerializedScriptContext(meta.serializedScriptingContext);
        }

        /// <summary>
        /// The config is set again before each result is added.
        /// </summary>
        protected override void AddResultsToAccumulator ( ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput )
        {
            (TaskAccumulator as SimpleStimulusResponseTaskAccumulator).SetTaskConfig(_taskConfig);
            (TaskAccumulator as SimpleStimulusResponseTaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial logger is ended before the summary is finalized with the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers ( )
        {
            (TrialLogger as SimpleStimulusResponseTaskTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as SimpleStimulusResponseTaskSummaryLogger).Finalize((TaskAccumulator as SimpleStimulusResponseTaskAccumulator).Output());
        }

        /// <summary>
        /// Only the wrong-answer count is reported as task output.
        /// </summary>
        public override ITaskOutput TaskOutput ( )
        {
            return new GeneralTaskOutput
            {
                wrongAnswers = wrongAnswers
            };
        }
    }
}
