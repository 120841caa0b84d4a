/*
 * Carries the stage info, assessment info and runtime script context that
 * ForagingTaskBaseTaskBuilder hands to the trial and summary loggers. The private setters fix all
 * three at construction.
 */
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using Stimuli;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskBuilderConfig: ITaskBuilderConfig
    {
        public ForagingTaskStageInfo StageInfo { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        public GlobalRuntimeContext ScriptContext { get; private set; }

        public ForagingTaskBuilderConfig(ForagingTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            StageInfo = stageInfo;
            AssessmentInfo = assessmentInfo;
            ScriptContext = scriptContext;
        }
    }
}
