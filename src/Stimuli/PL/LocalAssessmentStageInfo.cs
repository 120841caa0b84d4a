/*
 * Defines two battery stage entries for PL assessments. LocalPLAssessmentStageInfo wraps a
 * PLAssessmentInfo and forwards its names, run decision, variable extraction and frame rate to it.
 * NewPLAssessmentStageInfo only collects a name. It is valid once that name is non-empty, and on
 * submit it produces a LocalPLAssessmentStageInfo around a new PLAssessmentInfo with that name.
 * Several of its other members throw NotSupportedException.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Calibration;
using RALNOFEN.IO.Usb;
using RALNOFEN.Localization;
using RALNOFEN.LogicGraph;
using RALNOFEN.Parameters;
using System;
using System.Collections.Generic;

using RALNOFEN.Scripting;
using Battery.Managers;
using Stimuli.Implementation;
using RALNOFEN.Analytics;
using RALNOFEN.Analytics.Standard;
using RALNOFEN.Datalogging;
using RALNOFEN.Datalogging.Records;
using RALNOFEN.LogicGraph.Nodes;
using RALNOFEN.LogicGraph.Nodes.BuiltIn;
using Stimuli;
using IO.Discovery.Video;
using Stimuli.Implementation.Testing;
using RALNOFEN.Localization.Standard;
using RALNOFEN.Localization.STP.Standard;
using UnityEngine;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Audio.Envelopes;
using RALNOFEN.IO;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.Mathematics;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters.Input;
using RALNOFEN.Audio.Utility;
using PLAssessment;
using PLAssessment.Editor;

namespace Stimuli.PL
{
    [PropertyChoiceTitle("Local PL Assessment", "LocalPLAssessment")]
    [PropertyChoiceInfo("A Local Auditory Assessment.")]
    public class LocalPLAssessmentStageInfo : BatteryStageInfo
    {
        #region Properties
        #region Interface Implementations
        [AppendSelection(typeof(PLAssessmentInfo))]
        public PLAssessmentInfo PLAssessmentInfo { get; set; }

        public override string DisplayStageTypeText => "Local PL Assessment";
        /// <summary>
        /// These getters dereference PLAssessmentInfo. After the parameterless constructor it stays
        /// null until assigned, so it must be set before they are read.
        /// </summary>
        public override string DisplayText => "Local PL: " + PLAssessmentInfo.Name;
        public override string DisplayName => PLAssessmentInfo.Name;
        public override bool IsTestable => true;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => false;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves PLAssessmentInfo unassigned and runs no property setup.
        /// </summary>
        public LocalPLAssessmentStageInfo() { }

        public LocalPLAssessmentStageInfo(string name)
        {
            // Creates the assessment from a name alone. It then links the assessment to this stage
            // as parent before initializing properties and building the partial property group.
            PLAssessmentInfo = new PLAssessmentInfo { Name = name };
            ((IPropertyGroup)PLAssessmentInfo).SetParent(this);

            this.InitializeProperties();

            this.BuildPartialPropertyGroup();
        }

        public LocalPLAssessmentStageInfo(PLAssessmentInfo assessmentInfo)
        {
            // Same setup as the name constructor, except that an existing assessment is adopted
            // instead of a new one being created.
            PLAssessmentInfo = assessmentInfo;
            ((IPropertyGroup)PLAssessmentInfo).SetParent(this);

            this.InitializeProperties();

            this.BuildPartialPropertyGroup();
        }
        #endregion

        #region Methods
        #region Interface Implementations
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            // Variables from the assessment are extracted first, then the stage precursor updates
            // the same rectifier.
            PLAssessmentInfo.ExtractVariables(rectifier);
            PLAssessmentInfo.StagePrecursor.UpdateStateVarRectifier(rectifier);
        }

        public override bool CurrentValuesValid()
        {
            // Validity checking is not available for this stage type, so any call throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This stage contributes no module types.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            //pass
        }
        public override bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            // The run decision is left entirely to the assessment's stage precursor.
            return PLAssessmentInfo.StagePrecursor.GetShouldRun(globalContext);
        }
        public override int GetTargetFrameRate()
        {
            // The frame rate comes from the assessment's own target-frame-rate setting.
            return PLAssessmentInfo.StageTargetFrameRate.TargetFrameRate;
        }
        #endregion

        #endregion


    }

    [PropertyChoiceTitle("New PL Assessment", "")]
    [PropertyChoiceInfo("Add a new PL Assessment.")]
    [StringFieldDisplay(name: nameof(AssessmentName), title: "Assessment Name", standardValue: "")]
    public class NewPLAssessmentStageInfo : BatteryStageInfo, ISubmitBatteryStageOverride
    {
        [DisplayInputField(nameof(AssessmentName))]
        public string AssessmentName { get; set; }
        /// <summary>
        /// This entry only exists to create a stage, so its display members and runtime members
        /// throw.
        /// </summary>
        public override string DisplayStageTypeText => throw new NotSupportedException();

        public override string DisplayText => throw new NotSupportedException();

        public override string DisplayName => throw new NotSupportedException();

        public override bool IsTestable => false;

        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => false;

        public override bool CurrentValuesValid()
        {
            // Null or empty names are rejected. A name made only of whitespace still passes.
            if (string.IsNullOrEmpty(AssessmentName)) return false;
            return true;
        }

        public override bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            throw new NotSupportedException();
        }

        public override int GetTargetFrameRate()
        {
            // Returns 0 instead of throwing, unlike the other runtime members.
            return 0;
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            throw new NotSupportedException();
        }

        BatteryStageInfo ISubmitBatteryStageOverride.SubmitNewBatteryStage()
        {
            // Submitting replaces this entry with a real local stage. That stage builds its own
            // PLAssessmentInfo from the entered name.
            return new LocalPLAssessmentStageInfo(AssessmentName);
        }
    }
}
