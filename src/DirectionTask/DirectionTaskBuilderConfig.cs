/*
 * Immutable bundle of stage info, assessment info and script context that the builder hands to the
 * trial and summary loggers; all three are set only in the constructor.
 */
using System;
using RALNOFEN.MainGame.Data;
using RALNOFEN.Scripting;
using EFMat;
using LightJson.Serialization;
using Stimuli;
using TaskPattern;
using Object = System.Object;

namespace DirectionTask
{
    public class DirectionTaskBuilderConfig : ITaskBuilderConfig
    {
        public DirectionTaskStageInfo StageInfo { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        public GlobalRuntimeContext ScriptContext { get; private set; }

        public DirectionTaskBuilderConfig(
            DirectionTaskStageInfo stageInfo,
            AssessmentInfo assessmentInfo,
            GlobalRuntimeContext scriptContext)
        {
            StageInfo = stageInfo;
            AssessmentInfo = assessmentInfo;
            ScriptContext = scriptContext;
        }
    }
}
