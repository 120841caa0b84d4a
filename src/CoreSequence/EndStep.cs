namespace CoreSequence
{
    /// <summary>
    /// A simple step simply does one thing: it informs the sequence that this is where it should end.
    /// </summary>
    public class EndStep : BaseSequenceStep
    {
    }
}
