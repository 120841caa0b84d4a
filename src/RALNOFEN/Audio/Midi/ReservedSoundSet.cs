namespace RALNOFEN.Audio.Midi
{
    /// <summary>
    /// The instruments the synthesizer keeps its own sound for (InstrumentLookup.GetNote).
    /// </summary>
    public enum ReservedSoundSet
    {
        Piano = 0,
        Organ,
        Clarinet,
        Flute,
        Strings
    }
}
