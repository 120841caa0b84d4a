namespace Stimuli
{
    // Task files alias these enums (using X = Stimuli.X) and use none of their members.

    public enum GamifiedResponseMode { }

    public enum ResponderFeedbackMode { }

    public enum ResponderFeedbackType { }
}
