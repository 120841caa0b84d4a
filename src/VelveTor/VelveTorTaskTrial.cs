using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using TaskPattern;
using Newtonsoft.Json;
using JALVOTIA.Core;
using JALVOTIA;
using CoreSequence;
using SquaredTaskTrial = NewMuri.SquaredTaskTrial;

namespace NewVelveTor
{
    public class VelveTorTaskTrial : SquaredTaskTrial
    {
        /// <summary>
        /// Set on each trial by NextTrial from the task config's KeyboardConfig.
        /// </summary>
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;

        /// <summary>
        /// The trial's sequences answer through their response step; the task reads that answer
        /// as a response output with its responder times, as the responder would have given it.
        /// </summary>
        protected override ITaskTrialOutput ConstructTrialOutput(ITrialSequenceOutput sequenceOutput)
        {
            ResponseStepResult<int> response = (sequenceOutput as SimpleResponseTrialSequenceOutput<int>)?.Response;
            bool timedOut = response == null || response.TimedOut;
            return new GeneralTaskTrialOutput
            {
                sequenceOutput = sequenceOutput,
                responseOutput = new GeneralTaskResponseOutput
                {
                    SelectedInt = timedOut ? -1 : response.Value,
                    responderOutput = new VelveTorResponderOutput
                    {
                        timedOut = timedOut,
                        responseStartTime = response == null ? 0 : response.StartTime,
                        responseTime = timedOut ? -1 : response.ResponseTime
                    }
                }
            };
        }
    }
}
