using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.TerminationControl
{
    /// <summary>
    /// What ends an assessment. The dataset reads it: under a trial-count rule a difficulty group
    /// that runs out of trials ends the run; otherwise the group starts over.
    /// </summary>
    public interface ISimpleStimulusResponseTerminationControl : IPropertyGroup
    {
    }

    /// <summary>
    /// Ends the run when a difficulty group has used up its trials.
    /// </summary>
    [PropertyChoiceTitle("Trial Count")]
    public class SimpleStimulusResponseTrialCountTerminationControl : CommonPropertyGroup, ISimpleStimulusResponseTerminationControl
    {
    }

    /// <summary>
    /// Ends the run on whichever comes first: the trials running out or the time constraint.
    /// </summary>
    [PropertyChoiceTitle("Trial Count And Time")]
    public class SimpleStimulusResponseBothTerminationControl : CommonPropertyGroup, ISimpleStimulusResponseTerminationControl
    {
    }
}
