/*
 * Writes one summary record at the end of the task. The constructor stamps the start time.
 * Finalize reads the accumulated counts, writing zeros when no output is available. It adds the
 * serialized script context and the thresholds that the assessment info fills from that context.
 * It then logs everything to the battery log under "Voice Summary", timed at the start stamp.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using Stimuli.BKBSentences;
using _Tasks._EFMat.Shared.GTP;
using LightJson;
using TaskPattern;
using RALNOFEN.Utility;

namespace VoiceTask
{
    public class VoiceTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        private GeneralTaskSummaryLogger _summaryLog;
        private VoiceTaskStageInfo _stageInfo;
        private GlobalRuntimeContext _scriptContext;
        private AssessmentInfo _assessmentInfo;
        private IEnumerable<IControlSource> _controlSources;
        private List<ControlledParameterTemplate> _templates;
        private double _startTime;

        public VoiceTaskSummaryLogger(VoiceTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;
            // Taken at construction and used as the summary record's timestamp rather than the
            // time Finalize runs.
            _startTime = Epoch.Time;
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            var output = GtpHelper.CastToConcreteType<VoiceTaskAccumulatorOutput>(accumulatorOutput);

            var data = new JsonObject();

            // Zeros are logged when there is no output object, as happens when the accumulator's
            // Output is read before its first AddResults.
            if (output != null)
            {
                data["TotalTrials"] = output.TotalTrials;
                data["TotalCorrect"] = output.TotalCorrect;
                data["TotalIncorrect"] = output.TotalIncorrect;
                data["TotalTimeouts"] = output.TotalTimeouts;
            }
            else
            {
                data["TotalTrials"] = 0;
                data["TotalCorrect"] = 0;
                data["TotalIncorrect"] = 0;
                data["TotalTimeouts"] = 0;
            }

            data["Parameters"] = _scriptContext.Serialize();
            // PopulateOutputs receives the same script context serialized above, so parameters and
            // thresholds describe the same state.
            data["Thresholds"] = _assessmentInfo.PopulateOutputs(_scriptContext);

            var title = "Voice Summary";

            var batteryLog = LogManager.GetBatteryLog();
            batteryLog.LogJsonObject(title, _startTime, data);
        }
    }
}
