/*
 * Trial object reused across a foraging run; ForagingTask raises TrialNumber each time it moves to
 * the next item.
 */
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskTrial : GeneralTaskTrial
    {
        public int TrialNumber { get; set; }
        /// <summary>
        /// The response's start and end epoch times become the output's presentation and end times.
        /// </summary>
        protected override ITaskTrialOutput ConstructTrialOutput(ITaskResponseOutput responseOutput)
        {
            var generalTaskResponseOutput = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<GeneralTaskResponseOutput>(responseOutput);

            return new ForagingTaskTrialOutput(generalTaskResponseOutput.startTimeEpoch,
                generalTaskResponseOutput.endTimeEpoch, generalTaskResponseOutput);
        }
    }
}
