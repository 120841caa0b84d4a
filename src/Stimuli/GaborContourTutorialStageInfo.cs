/*
 * Describes a reduced settings set for the contour tutorial stage: only the contour shape, the
 * guide auto-advance flag and the fade-in time, each tied to its display attribute by name, with
 * no run limits or result outputs.
 */
using Vision;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli
{
    [PropertyChoiceTitle("Vision: Contour Tutorial", "GaborContourTutorial")]
    [PropertyChoiceInfo("Tutorial for the vision contour task.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Contour Tutorial")]
    [EnumDropdownDisplay("Contour", "Contour", (int)Vision.ContourClass.Circle_General, "GetContourClass")]
    [BoolDisplay("AutoAdvanceGuide", "Auto Advance Guide", false)]
    [DoubleFieldDisplay("FadeInTime", "Fade In Time", 0.5, 0, double.MaxValue, "s")]
    public class GaborContourTutorialStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Contour")]
        public Vision.ContourClass Contour
        {
            get;
            set;
        }

        [DisplayInputField("AutoAdvanceGuide")]
        public bool AutoAdvanceGuide
        {
            get;
            set;
        }

        [DisplayInputField("FadeInTime")]
        public double FadeInTime
        {
            get;
            set;
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// This no-op override means neither the stage's own variables nor its precursor are added
        /// to the rectifier.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer a)
        {
            return;
        }

        public override string DisplayStageTypeText
        {
            // Returns the same type text as GaborContourTaskStageInfo, so both stage kinds show
            // the same type label.
            get { return "Gabor Contour Task"; }
        }

        /// <summary>
        /// A copy of the task stage's list builder; this class's Contour dropdown attribute names
        /// it, so each class keeps its own copy under that name.
        /// </summary>
        public static List<ValueNamePair> GetContourClass()
        {
            var result = new List<ValueNamePair>(39);
            for (var val = Vision.ContourClass.Circle_General; val < Vision.ContourClass.Max_ContourClass; val++)
            {
                result.Add(new ValueNamePair((int) val, Vision.ContourClassSerialization.ToSerializationString(val)));
            }

            return result;
        }
    }
}
