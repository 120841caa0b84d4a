/*
 * Bundle of stage info, assessment info and script context handed to a task builder. The setters
 * are private, so the three values are fixed once the constructor has run.
 */
using Stimuli;
using TaskPattern;
using RALNOFEN.Scripting;

namespace NewMNRead
{
	public class NewMNReadTaskBuilderConfig : ITaskBuilderConfig
	{

        public NewMNReadTaskStageInfo StageInfo { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        public GlobalRuntimeContext ScriptContext { get; private set; }

        public NewMNReadTaskBuilderConfig(NewMNReadTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
		{
            StageInfo = stageInfo;
            AssessmentInfo = assessmentInfo;
            ScriptContext = scriptContext;
        }

	}
}
