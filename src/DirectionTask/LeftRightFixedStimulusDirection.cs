/*
 * Stimulus direction option that always returns the one configured left or right direction and
 * reports LeftRight as its direction mode.
 */
using System.Collections.Generic;
using DirectionTaskDataset.Input;
using Stimuli;
using RALNOFEN.Parameters;

namespace DirectionTask
{
    [PropertyChoiceTitle("Left/Right Fixed", "")]
    [PropertyChoiceInfo("Provides a fixed stimulus direction in the left or right directions.")]
    [EnumDropdownDisplay("TargetDirection", "Target Direction", (int)DirectionTaskDataset.Input.StimulusDirection.Left, "TargetDirectionChoices")]
    public class LeftRightFixedStimulusDirection : StimulusPropertyGroup, IStimulusDirection
    {
        public Input.DirectionMode DirectionMode => Input.DirectionMode.LeftRight;

        [DisplayInputField(nameof(TargetDirection))]
        public DirectionTaskDataset.Input.StimulusDirection TargetDirection { get; set; }

        /// <summary>
        /// The dropdown values are SwipeTargetDirection values cast to int, but TargetDirection is
        /// a StimulusDirection. The Left and Right values of the two enums must therefore share
        /// numbers, or the selection maps to the wrong direction.
        /// </summary>
        public static List<ValueNamePair> TargetDirectionChoices()
        {
            return new List<ValueNamePair>() { new ValueNamePair((int)SwipeTargetDirection.Left, SwipeTargetDirection.Left.ToDisplayName()),
                                               new ValueNamePair((int)SwipeTargetDirection.Right, SwipeTargetDirection.Right.ToDisplayName()) };
        }
        
        /// <summary>
        /// Randomizer phases do not affect this option, so every call returns the same direction.
        /// </summary>
        DirectionTaskDataset.Input.StimulusDirection IStimulusDirection.GetDirection()
        {
            return this.TargetDirection;
        }
    }
}
