/*
 * Collects a name and a local-or-shared choice for a new auditory assessment, and on submit turns
 * them into a real assessment stage. CurrentValuesValid gates the form, and the explicit
 * ISubmitBatteryStageOverride implementation builds the replacement stage, first saving a shared
 * assessment when one is asked for. The display, run-check and rectifier members throw
 * NotSupportedException, so callers cannot treat this object as a displayable or runnable stage.
 */
using System;
using RALNOFEN.Parameters;
using Serialization;
using UnityEngine;

namespace Stimuli
{
    [PropertyChoiceTitle("New Auditory Assessment")]
    [PropertyChoiceInfo("Add a new Auditory Assessment.")]
    [StringFieldDisplay("AssessmentName", "Assessment Name")]
    [BoolDisplay("AddAsLocal", "Add As Local", initialValue: true)]
    public class NewAssessmentStageInfo : BatteryStageInfo, ISubmitBatteryStageOverride
    {
        [DisplayInputField("AssessmentName")]
        public string AssessmentName { get; set; }

        [DisplayInputField("AddAsLocal")]
        public bool AddAsLocal { get; set; }

        public override string DisplayStageTypeText => throw new NotSupportedException();

        public override string DisplayText => throw new NotSupportedException();

        public override string DisplayName => throw new NotSupportedException();

        public override bool IsTestable => false;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => false;

        /// <summary>
        /// A name is always required. A shared assessment also needs a name that
        /// AssessmentSerialization does not already hold, while a local one skips that lookup.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            if (string.IsNullOrEmpty(AssessmentName))
            {
                return false;
            }
            if (!AddAsLocal && AssessmentSerialization.HasAssessment(AssessmentName))
            {
                return false;
            }
            return true;
        }

        public override bool GetShouldRun(RALNOFEN.Scripting.GlobalRuntimeContext globalContext)
        {
            throw new NotSupportedException();
        }

        public override int GetTargetFrameRate()
        {
            return 0;
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            throw new NotSupportedException();
        }

        #region ISubmitBatteryStageOverride

        /// <summary>
        /// The local path returns a LocalAssessmentStageInfo by name and never calls
        /// AddSharedAssessment. The shared path saves first and then maps the result: SavedNew
        /// yields the new stage, an existing locked or queried name throws, and any other result is
        /// logged and then thrown.
        /// </summary>
        BatteryStageInfo ISubmitBatteryStageOverride.SubmitNewBatteryStage()
        {
            AssessmentInfo newInfo = new AssessmentInfo();
            newInfo.Name = AssessmentName;
            PropertyGroupExtensions.BuildPartialPropertyGroup(newInfo);

            if (AddAsLocal)
            {
                return new LocalAssessmentStageInfo(AssessmentName);
            }

            SaveDataResult saveResult = AssessmentSerialization.AddSharedAssessment(newInfo);
            switch (saveResult)
            {
                case SaveDataResult.SavedNew:
                    return new SharedAssessmentStageInfo(AssessmentName);
                case SaveDataResult.OverwriteLocked:
                    throw new SubmitNewBatteryStageException($"Standard Shared Assessment already exists with name {AssessmentName}.");
                case SaveDataResult.OverwriteQuery:
                    throw new SubmitNewBatteryStageException($"Shared assessment already exists with name {AssessmentName}.");
                default:
                    Debug.LogError($"Unable to save with name {AssessmentName}.  Result: {saveResult}");
                    throw new SubmitNewBatteryStageException($"Unable to save with name {AssessmentName}.  Result: {saveResult}.");
            }
        }

        #endregion
    }
}
