/*
 * Stimulus direction option that chooses up or down at random. Under Immediately it draws on every
 * read; under TrialSequence or PerTrial it returns a direction cached by InitiatePhase. A sequence
 * start always refreshes the cache, and a trial start refreshes it only when GenerationFrequency
 * is PerTrial.
 */
using RALNOFEN.Parameters;
using Stimuli;
using DirectionTaskDataset.Input;
using UnityEngine;

namespace DirectionTask
{
    [PropertyChoiceTitle("Up/Down Random", "")]
    [PropertyChoiceInfo("Provides a random stimulus direction in the up or down directions.")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", (int)GenerationPhase.TrialSequence, nameof(GenerationPhaseDisplay.GenFreqBlock123))]
    public class UpDownRandomStimulusDirection : RandomizingStimulusPropertyGroup, IStimulusDirection
    {
        public Input.DirectionMode DirectionMode => Input.DirectionMode.UpDown;
        /// <summary>
        /// This holds the enum's default value until the first InitiatePhase call that draws.
        /// </summary>
        private StimulusDirection _direction = default;
        
        [DisplayInputField(nameof(GenerationFrequency))]
        public GenerationPhase GenerationFrequency { get; set; }
        
        private StimulusDirection Direction
        {
            get
            {
                // For example, with TrialSequence and three trials, one draw at sequence start
                // serves all three. With PerTrial, each of the three trial starts replaces the
                // cached value.
                switch (this.GenerationFrequency)
                {
                    case GenerationPhase.Immediately:
                        return this.GetRandomUpDownValue();
                    case GenerationPhase.TrialSequence:
                    case GenerationPhase.PerTrial:
                        return this._direction;
                    // Locked or an unknown frequency logs an error and still returns the cached
                    // value.
                    case GenerationPhase.Locked:
                    default:
                        Debug.LogError($"Unexpected GenerationPhase value: {this.GenerationFrequency}");
                        return _direction;
                }
            }
        }

        private StimulusDirection GetRandomUpDownValue()
        {
            // A random value below 0.5 gives Up and any other value gives Down.
            return (Randomizer.NextDouble() < 0.5) ? StimulusDirection.Up : StimulusDirection.Down;
        }
        
        /// <summary>
        /// This method is responsible for notifying implementors of beginning/ending of certain points in Tasks/TrailSequences.
        /// </summary>
        /// <param name="phase"></param>
        public override void InitiatePhase(GenerationPhase phase)
        {
            // A TrialSequence notice redraws under every frequency. Immediately and Locked notices
            // leave the cache as it is.
            switch (phase)
            {
                case GenerationPhase.Immediately:
                    break;
                case GenerationPhase.PerTrial:
                    // This guard ignores per-trial notices when the option is not set to PerTrial,
                    // so a direction drawn at sequence level holds for the whole sequence.
                    if (phase != this.GenerationFrequency)
                        break;
                    this._direction = this.GetRandomUpDownValue();
                    break;
                case GenerationPhase.TrialSequence:
                    this._direction = this.GetRandomUpDownValue();
                    break;
                case GenerationPhase.Locked:
                    break;
                default:
                    Debug.LogError($"Unexpected GenerationPhase value: {phase}");
                    break;
            }
        }
        
        /// <summary>
        /// Returns the direction according to GenerationFrequency and the cached
        /// direction.
        /// </summary>
        StimulusDirection IStimulusDirection.GetDirection()
        {
            return this.Direction;
        }
    }
}
