/*
 * Runs the Mot task on top of GeneralTask. Each trial's selection is scored against the dataset
 * evaluator, then logged and accumulated, and the feedback properties carry correctness, timeout
 * and progress. NextTrial advances the item configurator using the sequence index and the last
 * output. It returns null to end the run when the difficulty algorithm is done or no trial is
 * left; otherwise it reconfigures the current trial's views and reuses that trial. Algorithm must
 * be an InfiniteSequenceAlgorithm, and the config and configurator must be the Mot types.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using EFMat;
using MoreMountains.Feedbacks;
using TaskPattern;
using Algorithm;

namespace Mot{
    public class MotTask: GeneralTask{

        /// <summary>
        /// Hides the base member with a typed view of ItemConfigurator, which is null for any other
        /// type.
        /// </summary>
        protected new MotItemConfigurator _itemConfigurator{
            get{
                return ItemConfigurator as MotItemConfigurator;
            }
        }

        protected new MotTaskConfig _taskConfig{
            get{
                return Config as MotTaskConfig;
            }
        }

        /// <summary>
        /// Notifies the task view if it implements ITrialLifecycleDelegate, then finishes the
        /// pretrial at once.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial){
            (TaskViewPresenter?.TaskView as ITrialLifecycleDelegate)?.TrialWillRun(trial);
            PretrialDone(trial);
        }
        
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput){
            var gtResponseOutput = ResponseOutput(trialOutput);
            var mttResponderOutput = ResponderOutput(trialOutput) as MotResponderOutput;

            var selectedValue = gtResponseOutput.SelectedInt;

            string responseKey;
            // A timeout overrides the selection: the response key is empty, the response time is
            // -1, and the trial is never correct.
            if(mttResponderOutput.timedOut){
                responseKey = "";
            }else{
                // Selection 0 is labelled Target; any other value is labelled Distractor.
                if(selectedValue == 0){
                    responseKey = "Target";
                }else{
                    responseKey = "Distractor";
                }
            }

            return new MotTaskTrialResult(){ 
                trialNum = TrialNumber, 
                selectedInt = selectedValue, 
                presentationTime = EFMatNonITIPresentationTime, 
                responseTime = mttResponderOutput.timedOut ? -1 : mttResponderOutput.responseTime, 
                isCorrect = !mttResponderOutput.timedOut && IsCorrect(selectedValue), 
                timedOut = mttResponderOutput.timedOut,
                responseKey = responseKey
            };
        }

        private bool IsCorrect(int selectedValue){
             // Correctness is decided by the dataset's evaluator against the configurator's
             // current trial.
             return _taskConfig.dataset.Evaluator.Evaluate(selectedValue, _itemConfigurator.Trial);
        }

        int TrialNumber{
            get{
                // The cast requires Algorithm to be an InfiniteSequenceAlgorithm.
                var algorithmValue = (Algorithm as InfiniteSequenceAlgorithm).GetValue() as InfiniteSequenceAlgorithmValue;
                return algorithmValue.SequenceIndex;
            }
        }

        int TrialCount{
            get{
                if(_taskConfig == null || _taskConfig.dataset == null){
                    // Without a dataset the count is Int32.MaxValue, which keeps Progress near 0.
                    return Int32.MaxValue;
                }
                return _taskConfig.dataset.Count;
            }
        }

        public int GetTrialIndex(){
            return TrialNumber;
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult){            
            MotTaskTrialResult mttResult = trialResult as MotTaskTrialResult;
             
            return new MotFeedbackProperties(){            
                timingConfig = _taskConfig.TimingConfig as MotTimingConfig,
                isCorrect = mttResult.isCorrect,
                isTimeout = mttResult.timedOut,
                progress = Progress
            };
        }

        float Progress{
            get{
                // Float division: trial index 4 of 20 gives (4+1)/20 = 0.25.
                return (TrialNumber + 1) / ((float)TrialCount);
            }
        }
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue){            
            InfiniteSequenceAlgorithmValue infiniteAlgorithmValue = algorithmValue as InfiniteSequenceAlgorithmValue;
            // The configurator is updated before the done check, so Trial already reflects the
            // next item.
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams(){
                trialIndex = infiniteAlgorithmValue.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult 
            });

            // Returning null ends the run.
            if(_taskConfig.difficultyAlgorithm.IsDone || _itemConfigurator.Trial == null){
                return null;  
            }

            // The same trial object is reused, with fresh view configs built from the updated
            // configurator.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
            
            return currentTrial;
        }
        protected virtual MotStimulusViewConfig NextStimulusViewConfig(){
            MotItemConfigurator itemConfigurator = _itemConfigurator;
            
            return new MotStimulusViewConfig(){
                itemConfig = itemConfigurator.Stim, 
                timingConfig = _taskConfig.TimingConfig as MotTimingConfig,
                circleFitsScreenSize = _taskConfig.circleFitsScreenSize, 
                circleResizePadding = _taskConfig.circleResizePadding
            };
        }
        protected virtual MotResponseViewConfig NextResponseViewConfig(){
            // Button padding is fixed at 100.
            return new MotResponseViewConfig(){
                timingConfig = _taskConfig.TimingConfig as MotTimingConfig,
                itemConfig = _itemConfigurator.Stim,
                buttonPadding = 100
            };
        }
        protected override void SetupLoggers(){
            
            // Logging meta is optional; the summary start time is set before the null check, so it
            // is recorded either way.
            EFMatLoggingMeta loggingMeta = (this._taskConfig as IEFMatHasLoggingMeta)?.LoggingMeta;

            (TaskSummaryLogger as MotSummaryLogger).StartTime = OldEFMatPresentationTime;

            // Without meta, the stage info and scripting context stay unset on the loggers.
            if(loggingMeta == null) { return; }
            (TrialLogger as MotTrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            (TaskSummaryLogger as MotSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }
        
        /// <summary>
        /// The configurator's current item is passed to the trial logger before the result and
        /// output are added.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput){
            (TrialLogger as MotTrialLogger).SetItemConfig(_itemConfigurator);
            (TrialLogger as MotTrialLogger).AddResults(TrialResult, trialOutput);
        }
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput){
            (TaskAccumulator as MotAccumulator).AddResults(taskTrialResult, trialOutput);
        }
        
        /// <summary>
        /// Ends the trial log first, then finalizes the summary with the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers(){
            (TrialLogger as MotTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as MotSummaryLogger).Finalize((TaskAccumulator as MotAccumulator).Output());
        }
    }
}
