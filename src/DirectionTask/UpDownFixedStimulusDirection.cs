/*
 * Stimulus direction option that always returns the one configured up or down direction and
 * reports UpDown as its direction mode.
 */
using System.Collections.Generic;
using DirectionTaskDataset.Input;
using Stimuli;
using RALNOFEN.Parameters;

namespace DirectionTask
{
    [PropertyChoiceTitle("Up/Down Fixed", "")]
    [PropertyChoiceInfo("Provides a fixed stimulus direction in the up or down directions.")]
    [EnumDropdownDisplay("TargetDirection", "Target Direction", (int)DirectionTaskDataset.Input.StimulusDirection.Up, "TargetDirectionChoices")]
    public class UpDownFixedStimulusDirection : StimulusPropertyGroup, IStimulusDirection
    {
        public Input.DirectionMode DirectionMode => Input.DirectionMode.UpDown;
        
        [DisplayInputField(nameof(TargetDirection))]
        public DirectionTaskDataset.Input.StimulusDirection TargetDirection { get; set; }
        
        /// <summary>
        /// The entries are SwipeTargetDirection values cast to int and are stored into a
        /// StimulusDirection property. The Up and Down values of the two enums must share numbers
        /// for the chosen entry to mean the same direction.
        /// </summary>
        public static List<ValueNamePair> TargetDirectionChoices()
        {
            return new List<ValueNamePair>() { new ValueNamePair((int)SwipeTargetDirection.Up, SwipeTargetDirection.Up.ToDisplayName()),
                                               new ValueNamePair((int)SwipeTargetDirection.Down, SwipeTargetDirection.Down.ToDisplayName()) };
        }
        
        /// <summary>
        /// Randomizer phases do not affect this option; the value set in the editor is returned on
        /// every call.
        /// </summary>
        DirectionTaskDataset.Input.StimulusDirection IStimulusDirection.GetDirection()
        {
            return this.TargetDirection;
        }
    }
}
