/*
 * Lets the user tick any of eight talkers and a language, then picks a random talker from the
 * ticked ones at the timing set by GenerationFrequency. The framework calls InitiatePhase as
 * phases start, and ITalkerSelection.GetTalker returns whichever stored value the frequency
 * selects. Two stores are used: _talker serves the STIMULI and TRIAL frequencies, and a per-thread
 * value serves BLOCK. With NONE, nothing is stored and each GetTalker call draws anew. GetTalkers
 * returns the ticked talkers in enum order.
 */
using System.Collections.Generic;
using System.Threading;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.SpatialRelease
{
    [PropertyChoiceTitle("Random Talker", "CustomRandomSimpleTalker")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", (int)GenerationPhase.STIMULI, "GenFreq123")]
    [BoolDisplay("Talker0", "Talker 0 (Male)")]
    [BoolDisplay("Talker1", "Talker 1 (Male)")]
    [BoolDisplay("Talker2", "Talker 2 (Male)")]
    [BoolDisplay("Talker3", "Talker 3 (Male)")]
    [BoolDisplay("Talker4", "Talker 4 (Female)")]
    [BoolDisplay("Talker5", "Talker 5 (Female)")]
    [BoolDisplay("Talker6", "Talker 6 (Female)")]
    [BoolDisplay("Talker7", "Talker 7 (Female)")]
    [EnumDropdownDisplay("TalkerLanguage", "Language", (int)TalkerLanguage.English, nameof(GetLanguages))]
    public class CustomRandomSimpleTalker : RandomizingStimulusPropertyGroup, ITalkerSelection
    {
        [DisplayInputField("GenerationFrequency")] public GenerationPhase GenerationFrequency { get; set; }
        /// <summary>
        /// Each TalkerN property reads and writes slot N of the Talkers array, so the eight
        /// checkboxes and the array always agree.
        /// </summary>
        [DisplayInputField("Talker0")] public bool Talker0 { get => Talkers[0]; set => Talkers[0] = value; }
        [DisplayInputField("Talker1")] public bool Talker1 { get => Talkers[1]; set => Talkers[1] = value; }
        [DisplayInputField("Talker2")] public bool Talker2 { get => Talkers[2]; set => Talkers[2] = value; }
        [DisplayInputField("Talker3")] public bool Talker3 { get => Talkers[3]; set => Talkers[3] = value; }
        [DisplayInputField("Talker4")] public bool Talker4 { get => Talkers[4]; set => Talkers[4] = value; }
        [DisplayInputField("Talker5")] public bool Talker5 { get => Talkers[5]; set => Talkers[5] = value; }
        [DisplayInputField("Talker6")] public bool Talker6 { get => Talkers[6]; set => Talkers[6] = value; }
        [DisplayInputField("Talker7")] public bool Talker7 { get => Talkers[7]; set => Talkers[7] = value; }
        [DisplayInputField("TalkerLanguage")] public TalkerLanguage TalkerLanguage { get; set; }

        public static List<ValueNamePair> GetLanguages()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int) TalkerLanguage.English, TalkerLanguage.English.ToDisplayName()),
                new ValueNamePair((int) TalkerLanguage.Spanish, TalkerLanguage.Spanish.ToDisplayName()),
                new ValueNamePair((int) TalkerLanguage.Greek, TalkerLanguage.Greek.ToDisplayName()),
            };
        }

        /// <summary>
        /// One flag per talker up to Talker.MAX; a talker is a draw candidate only while its flag
        /// is true.
        /// </summary>
        private readonly bool[] Talkers = new bool[(int)Talker.MAX];
        /// <summary>
        /// Each thread starts at Talker.MAX. A thread's value changes only when a BLOCK phase is
        /// started on that thread with BLOCK frequency, so other threads keep Talker.MAX.
        /// </summary>
        private readonly ThreadLocal<Talker> _threadLocalTalker = new ThreadLocal<Talker>(() => Talker.MAX);
        /// <summary>
        /// Talker.MAX until the first draw. It is read for the STIMULI and TRIAL frequencies and as
        /// the fallback.
        /// </summary>
        private Talker _talker = Talker.MAX;

        private List<Talker> GetTalkers()
        {
            List<Talker> talkers = new List<Talker>();
            for (Talker talker = 0; talker < Talker.MAX; talker++)
            {
                if (Talkers[(int)talker]) talkers.Add(talker);
            }

            return talkers;
        }

        private Talker GetRandomValue()
        {
            // Draws only from ticked talkers, using the group's Randomizer.
            return GetTalkers().GetRandomElement(Randomizer);
        }
        
        
        public override void InitiatePhase(GenerationPhase phase)
        {
            switch (phase)
            {
                case GenerationPhase.TRIAL:
                    // TRIAL draws whatever the frequency is and overwrites _talker. Under BLOCK or
                    // NONE, GetTalker does not read _talker, so the draw has no effect there.
                    _talker = GetRandomValue();
                    break;
                case GenerationPhase.BLOCK:
                    // Only a BLOCK frequency stores a block draw, and it stores it for the calling
                    // thread alone.
                    if (phase == GenerationFrequency) _threadLocalTalker.Value = GetRandomValue();
                    break;
                case GenerationPhase.STIMULI:
                    if (phase == GenerationFrequency) _talker = GetRandomValue();
                    break;
                case GenerationPhase.NONE:
                    break;
                default:
                    Debug.LogError($"Unexpected GenerationPhase value: {phase}");
                    break;
            }
        }

        List<Talker> ITalkerSelection.GetTalkers()
        {
            return GetTalkers();
        }

        Talker ITalkerSelection.GetTalker()
        {
            switch (GenerationFrequency)
            {
                case global::RALNOFEN.Parameters.GenerationPhase.NONE:
                    // NONE draws on every call, so two calls in the same trial can return
                    // different talkers.
                    return GetRandomValue();
                case global::RALNOFEN.Parameters.GenerationPhase.BLOCK:
                    return _threadLocalTalker.Value;
                case global::RALNOFEN.Parameters.GenerationPhase.STIMULI:
                case global::RALNOFEN.Parameters.GenerationPhase.TRIAL:
                    return _talker;
                default:
                    Debug.LogError($"Unexpected GenerationPhase value: {GenerationFrequency}");
                    // An unexpected frequency is logged and falls back to _talker.
                    return _talker;
            }
        }

        TalkerLanguage ITalkerSelection.GetTalkerLanguage()
        {
            return TalkerLanguage;
        }
    }
}
