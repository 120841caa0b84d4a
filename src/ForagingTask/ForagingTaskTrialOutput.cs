/*
 * Holds a trial's presentation and end times, taken from the response's start and end epochs. It
 * keeps the response output in the base field responseOutput.
 */
using Stimuli;
using Stimuli.Response;
using UnityEngine;

using TaskPattern;

using Newtonsoft.Json;

namespace ForagingTask
{
    public class ForagingTaskTrialOutput : GeneralTaskTrialOutput
    {
        public double TimeOfPresentation { get; private set; }
        public double EndTime { get; private set; }

        public ForagingTaskTrialOutput(double timeOfPresentation, double endTime, GeneralTaskResponseOutput responseOutput)
        {
            TimeOfPresentation = timeOfPresentation;
            EndTime = endTime;

            this.responseOutput = responseOutput;
        }
    }
}
