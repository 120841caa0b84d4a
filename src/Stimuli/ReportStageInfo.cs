/*
 * Shows the user a header, body text and a list of labelled values, where each element names the
 * key whose value it displays.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using System;
using System.Collections.Generic;
using UnityEngine;

//Generic battery stage
namespace Stimuli
{
    [PropertyChoiceTitle("Report")]
    [PropertyChoiceInfo("Display some values to the user.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Report")]
    [StringFieldDisplay("Header", "Header", initialValue: "Report")]
    [MultiLineStringFieldDisplay("Body", "Body")]
    public class ReportStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Header")]
        public string HeaderText { get; set; }

        [DisplayInputField("Body")]
        public string BodyText { get; set; }

        [PropertyGroupList("Elements", true)]
        [AppendAddition(typeof(ReportStageElement))]
        public List<ReportStageElement> Elements { get; set; }

        public override string DisplayStageTypeText => "Report";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        /// <summary>
        /// Every element needs both a key and a label, and one blank field fails the stage before
        /// the base checks run.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            foreach (ReportStageElement element in Elements)
            {
                if (string.IsNullOrEmpty(element.Key))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(element.LabelText))
                {
                    return false;
                }
            }
            return base.CurrentValuesValid();
        }

        /// <summary>
        /// Records each element's key as a variable this report needs, adding it only if absent,
        /// and then passes the rectifier on to StagePrecursor.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            foreach (ReportStageElement element in Elements)
            {
                if (!rectifier.unsatisfiedVariables.Contains(element.Key))
                {
                    rectifier.unsatisfiedVariables.Add(element.Key);
                }
            }
            StagePrecursor.UpdateStateVarRectifier(rectifier);
        }
    }
}
