/*
 * Carries the stage info, assessment info and scripting context that VoiceTaskBaseTaskBuilder
 * passes to the trial and summary loggers; the constructor fixes all three.
 */
using Stimuli;
using RALNOFEN.Scripting;
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskBuilderConfig : ITaskBuilderConfig
    {
        public VoiceTaskStageInfo StageInfo { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        public GlobalRuntimeContext ScriptContext { get; private set; }
        public VoiceTaskBuilderConfig(VoiceTaskStageInfo stageInfo, AssessmentInfo assessmentInfo,  GlobalRuntimeContext scriptContext)
        {
            StageInfo = stageInfo;
            AssessmentInfo = assessmentInfo;
            ScriptContext = scriptContext;
        }
    }
}
