/*
 * Picks a random callsign and holds it until the next draw. A draw happens on every TRIAL phase,
 * and on STIMULI phases when GenerationFrequency is STIMULI. BLOCK and NONE phases keep the
 * current value. ExcludePrevious removes the last callsign from the candidates.
 * ICallsignSelection.GetCallsign returns the stored value, which is Callsign.MAX before any draw.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.SpatialRelease
{
    [PropertyChoiceTitle("Random Callsign", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", (int)GenerationPhase.STIMULI, "GenFreq23")]
    [BoolDisplay("ExcludePrevious", "Exclude Previous")]
    public class RandomCallsign : RandomizingStimulusPropertyGroup, ICallsignSelection
    {
        [DisplayInputField("GenerationFrequency")] public GenerationPhase GenerationFrequency { get; set; }
        [DisplayInputField("ExcludePrevious")] public bool ExcludePrevious { get; set; }
        /// <summary>
        /// Callsign.MAX marks that no draw has happened; GetRandomValue reads it to exclude the
        /// previous value.
        /// </summary>
        Callsign _callsign = Callsign.MAX;

        private List<Callsign> GetCallsigns()
        {
            List<Callsign> callsigns = new List<Callsign>();
            // Starts at Charlie rather than zero and stops before MAX, so MAX is never a
            // candidate.
            for (Callsign callsign = Callsign.Charlie; callsign < Callsign.MAX; callsign++)
            {
                callsigns.Add(callsign);
            }

            return callsigns;
        }

        private Callsign GetRandomValue()
        {
            var callsigns = GetCallsigns();
            // On the first draw _callsign is MAX, which is not in the list, so nothing is removed.
            if (ExcludePrevious) callsigns.Remove(_callsign);
            return callsigns.GetRandomElement(Randomizer);
        }
        
        public override void InitiatePhase(GenerationPhase phase)
        {
            switch (phase)
            {
                case GenerationPhase.TRIAL:
                    // TRIAL draws whatever the frequency setting is.
                    _callsign = GetRandomValue();
                    break;
                case GenerationPhase.STIMULI:
                    if (phase == GenerationFrequency) _callsign = GetRandomValue();
                    break;
                case GenerationPhase.NONE:
                case GenerationPhase.BLOCK:
                    break;
                default:
                    Debug.LogError($"Unexpected GenerationPhase value: {phase}");
                    break;
            }
        }

        List<Callsign> ICallsignSelection.GetCallsigns()
        {
            return GetCallsigns();
        }

        Callsign ICallsignSelection.GetCallsign()
        {
            return _callsign;
        }
    }
}
