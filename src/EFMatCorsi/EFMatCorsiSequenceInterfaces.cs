namespace EFMatCorsi
{
    /// <summary>
    /// A presentation of a sequence of items that can pause after an item and be resumed.
    /// </summary>
    public interface IResumablePresentationSequence
    {
        void ResumePresentSequence();
    }

    /// <summary>
    /// Told after each item of a sequence is presented; it resumes the sequence (at once or
    /// later, e.g. after a distractor).
    /// </summary>
    public interface IStimulusSequenceDelegate
    {
        void PresentedSequenceItem(IResumablePresentationSequence sender);
    }

    /// <summary>
    /// What a Corsi response view reports to: a tapped block, and a reset of the taps.
    /// </summary>
    public interface IEFMatCorsiResponseViewDelegate
    {
        void TappedItem(int index);
        void ResetItems();
    }

    /// <summary>
    /// An entry of an EFMatCorsiStimulusSet.
    /// </summary>
    public interface IEFMatCorsiStimulusSetItem
    {
    }
}
