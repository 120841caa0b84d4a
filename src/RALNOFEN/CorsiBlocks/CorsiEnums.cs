namespace RALNOFEN.CorsiBlocks
{
    /// <summary>
    /// The stages of a Corsi run, in the order the engine steps through them: Basic runs the
    /// forward two, BasicBackwards the reverse two, ForwardAndBackward all four.
    /// </summary>
    public enum CorsiStage
    {
        ForwardPractice = 0,
        ForwardSequence,
        ReversePractice,
        ReverseSequence
    }

    public enum CorsiMode
    {
        Basic = 0,
        BasicBackwards,
        ForwardAndBackward
    }

    public enum CorsiStimulusType
    {
        Blocks = 0,
        Gophers,
        DogsAndMonkeys,
        DogsAndGophers
    }

    /// <summary>
    /// Simple: recall the sequence. Complex: a sorting distractor after each cue. Sequencing: the
    /// other animals first, then the dogs.
    /// </summary>
    public enum CorsiTask
    {
        SimpleCorsi = 0,
        ComplexCorsi,
        SequencingCorsi
    }

    /// <summary>
    /// The triggers of the Corsi engine's state machine, one for each state it enters.
    /// </summary>
    public enum CorsiStateTrigger
    {
        Init = 0,
        Explanation,
        ITI,
        PreCue,
        Cue,
        Selection,
        SplitSelect1,
        SplitSelect2,
        Distractor,
        WaitForReadyToContinue,
        End
    }

    /// <summary>
    /// The boolean parameters of the Corsi engine's state machine: its transitions are all taken
    /// by triggers, so it has none.
    /// </summary>
    public enum CorsiStateBool
    {
    }
}
