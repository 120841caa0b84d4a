/*
 * Parameter groups for the GoNoGo tasks: an empty general group and a simple reaction-time group.
 * In the simple group, attributes declare each editable field's label, default, bounds and unit.
 * It covers the inter-trial interval range, the late and early response buffers in milliseconds,
 * the corner the stimulus is anchored to and its pixel offsets, the practice response window, and
 * the cap on remedial attempts.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Localizations;
using RALNOFEN.Parameters;
using LeTai.Asset.TranslucentImage;
using MoreMountains.Tools;
using PolyRulesGoNoGo.Shared;
using StateLogging;
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo
{
    [PropertyChoiceTitle("GoNoGo Task Parameters", "", ChoiceRenderingModifier.None)]
    public class GoNoGoTaskParameters : TaskParametersBase
    {
    }

    [PropertyChoiceTitle("Simple RT Parameters", "", ChoiceRenderingModifier.None)]
    [IntFieldDisplay(nameof(InterTrialIntervalMinimum), "Inter-Trial Interval Minimum", 800, 0, int.MaxValue, "ms")]
    [IntFieldDisplay(nameof(InterTrialIntervalMaximum), "Inter-Trial Interval Maximum", 1200, 0, int.MaxValue, "ms")]

    [IntFieldDisplay(nameof(LateResponseBuffer), "Late Response Factor", 500, 150, int.MaxValue, "ms")]
    [IntFieldDisplay(nameof(EarlyResponseBuffer), "Early Response Factor", 150, 0, int.MaxValue, "ms")]

    [EnumDropdownDisplay(nameof(AnchorCorner), "Anchor Corner", (int)SkinADHDConfig.Corner.BottomRight, "GetAnchorCorner")]
    [IntFieldDisplay(nameof(HorizontalOffset), "Horizontal Offset", 110, 0, int.MaxValue, "px")]
    [IntFieldDisplay(nameof(VerticalOffset), "Vertical Offset", 97, 0, int.MaxValue, "px")]
    [IntFieldDisplay(nameof(PracticeResponseWindowLength), "Practice Response Window Length", 500, 0, int.MaxValue, "ms")]
    [IntFieldDisplay(nameof(MaxRemedialAttempts), "Max Remedial Attempts", 2, 0, int.MaxValue, "")]
    public class SimpleRTTaskParameters : TaskParametersBase
    {
        //Inter-Trial Interval Range
        [DisplayInputField(nameof(InterTrialIntervalMinimum))]
        public int InterTrialIntervalMinimum { get; set; }

        [DisplayInputField(nameof(InterTrialIntervalMaximum))]
        public int InterTrialIntervalMaximum { get; set; }

        // Response Eval
        [DisplayInputField(nameof(LateResponseBuffer))]
        public int LateResponseBuffer { get; set; }

        [DisplayInputField(nameof(EarlyResponseBuffer))]
        public int EarlyResponseBuffer { get; set; }

        // Stim Position
        [DisplayInputField(nameof(AnchorCorner))]
        public SkinADHDConfig.Corner AnchorCorner { get; set; }

        [DisplayInputField(nameof(HorizontalOffset))]
        public int HorizontalOffset { get; set; }

        [DisplayInputField(nameof(VerticalOffset))]
        public int VerticalOffset { get; set; }

        [DisplayInputField(nameof(PracticeResponseWindowLength))]
        public int PracticeResponseWindowLength { get; set; }

        [DisplayInputField(nameof(MaxRemedialAttempts))]
        public int MaxRemedialAttempts { get; set; }


        /// <summary>
        /// Returns one value-name pair per corner for the dropdown. Each int comes from the enum so
        /// that a stored value maps back to the same corner.
        /// </summary>
        public static List<ValueNamePair> GetAnchorCorner()
        {
            return new List<ValueNamePair>
                {
                    new ValueNamePair((int)SkinADHDConfig.Corner.TopLeft, "Top Left"),
                    new ValueNamePair((int)SkinADHDConfig.Corner.TopRight, "Top Right"),
                    new ValueNamePair((int)SkinADHDConfig.Corner.BottomLeft, "Bottom Left"),
                    new ValueNamePair((int)SkinADHDConfig.Corner.BottomRight, "Bottom Right"),
                };
        }
    }

    /// <summary>
    /// Empty shared base that marks both groups as property groups usable as task parameters.
    /// </summary>
    public abstract class TaskParametersBase : CommonPropertyGroup, ITaskParameters
    {
    }

}
