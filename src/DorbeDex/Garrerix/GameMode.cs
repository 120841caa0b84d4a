namespace DorbeDex.Garrerix
{
    /// <summary>The games the Garrerix scenes play; MAX is none.</summary>
    public enum GameMode
    {
        Span,
        NBack,
        MAX
    }

    /// <summary>The level variants of a scene (its Bronze, Silver and Gold children).</summary>
    public enum DifficultyClass
    {
        Bronze,
        Silver,
        Gold
    }

    /// <summary>What GameModeObserver is told about the game being played.</summary>
    public enum GameModeEvent
    {
        Start,
        Quit,
        End,
        SessionIncremented
    }

    /// <summary>The tutorials a tutorial scene teaches.</summary>
    public enum TutorialStage
    {
        NBack,
        Span
    }
}
