namespace Mot
{
    /// <summary>
    /// A response view that reports which of the two answers (0 or 1) was chosen, -1 for none.
    /// </summary>
    public interface IMotResponseValueSource
    {
        int SelectedFocus();
    }
}

namespace Algorithm.SequenceAlgorithm
{
    /// <summary>
    /// The trial sequence a MOT data source was once given; battery data of version 11 and later
    /// carries it as the adaptive difficulty algorithm instead.
    /// </summary>
    public interface ISequenceAlgorithm
    {
    }
}
