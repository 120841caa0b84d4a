/*
 * Wraps an AssessmentInfo as a battery stage and delegates almost everything to it. Display names,
 * module types, the should-run decision, the target frame rate and rectifier updates all come from
 * the assessment or its StagePrecursor and StageTargetFrameRate members. Both non-default
 * constructors store the assessment, make this stage its parent, and only then build the partial
 * property group.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Scripting;
using RALNOFEN.Parameters;
using RALNOFEN.Sessions;
using Downloadable;
using UnityEngine;

namespace Stimuli
{
    [PropertyChoiceTitle("Local Assessment", "LocalAssessment")]
    [PropertyChoiceInfo("A Local Auditory Assessment.")]
    public class LocalAssessmentStageInfo : BatteryStageInfo
    {
        [AppendSelection(typeof(AssessmentInfo))]
        public AssessmentInfo AssessmentInfo { get; set; }

        public override string DisplayStageTypeText => "Local Assessment";
        /// <summary>
        /// Reads AssessmentInfo.Name, so AssessmentInfo must be set first. The parameterless
        /// constructor leaves it null, and this throws NullReferenceException until it is assigned.
        /// </summary>
        public override string DisplayText => "Local: " + AssessmentInfo.Name;
        public override string DisplayName => AssessmentInfo.Name;

        public override bool IsTestable => true;
        public override bool IsVisualizable => true;
        public override bool UsesStandardEditor => false;
        public LocalAssessmentStageInfo() { }

        public LocalAssessmentStageInfo(string name)
        {
            AssessmentInfo = new AssessmentInfo
            {
                Name = name
            };
            AssessmentInfo.SetParent(this);
            this.BuildPartialPropertyGroup();
        }

        public LocalAssessmentStageInfo(AssessmentInfo assessmentInfo)
        {
            AssessmentInfo = assessmentInfo;
            AssessmentInfo.SetParent(this);
            this.BuildPartialPropertyGroup();
        }

        /// <summary>
        /// Variables are extracted from the assessment first, and then the precursor updates the
        /// same rectifier.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            AssessmentInfo.ExtractVariables(rectifier);
            AssessmentInfo.StagePrecursor.UpdateStateVarRectifier(rectifier);
        }

        public override bool CurrentValuesValid()
        {
            // Always throws NotSupportedException, so callers must not ask this stage to validate
            // its values.
            throw new System.NotSupportedException();
        }

        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            AssessmentInfo.PopulateModuleTypes(moduleTypes);
        }

        public override bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            return AssessmentInfo.StagePrecursor.GetShouldRun(globalContext);
        }
        public override int GetTargetFrameRate()
        {
            return AssessmentInfo.StageTargetFrameRate.TargetFrameRate;
        }
    }
}
