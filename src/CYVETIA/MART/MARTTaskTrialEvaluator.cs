using System.Collections.Generic;
using System.Linq;
using CYVETIA.Core;

namespace CYVETIA.MART
{
    /// <summary>
    /// The state of one trial's evaluation: a button state for each of its response definitions,
    /// which MARTTaskTrialEvaluatorHelper changes as presses and deadlines are judged.
    /// </summary>
    public class MARTTaskTrialEvaluator
    {
        public MARTTaskDatasetItem Trial { get; }
        public CYVETIATrialDefinitionSetupBlock Setup { get; }
        public List<MartResponseButtonState> ButtonStates { get; }

        public MARTTaskTrialEvaluator(MARTTaskDatasetItem trial, CYVETIATrialDefinitionSetupBlock setup)
        {
            Trial = trial;
            Setup = setup;
            ButtonStates = trial.definition.responses.Select(x => new MartResponseButtonState()).ToList();
        }
    }

    /// <summary>Where one response button stands in its spans.</summary>
    public class MartResponseButtonState
    {
        public int numSpansCompleted;
        public bool showReminder;
        public bool isActive;
        public bool hasCompletedPartialSpan;
    }

    /// <summary>A response as it was given: its start and end, in trial and in clip time.</summary>
    public class MartSpanState
    {
        public string buttonId;
        public double startTimeInTrial;
        public double startTimeInAudioClip;
        public double endTimeInTrial;
        public double endTimeInAudioClip;
        public bool currentlyActive;
        public bool missedStart;
        public bool missedEnd;
    }

    /// <summary>The judgement of one press or deadline, and how far it was from the expected time.</summary>
    public class MartTapEvaluation
    {
        public ButtonTapEvaluationOutcome outcome;
        public double deltaTimeFromCorrectTime;
    }

    public enum ButtonTapEvaluationOutcome
    {
        UpdatedDeadlines,
        TooEarlyToTap,
        CorrectlyTappedBeforeReminder,
        ShowReminderTap,
        CorrectlyTappedAfterReminder,
        MissedTap,
        TappedButNoMoreSpansForButton,
        TooEarlyToStartSpan,
        CorrectlyStartedSpanBeforeReminder,
        ShowReminderStartSpan,
        CorrectlyStartedSpanAfterReminder,
        MissedStartSpan,
        StartedSpanButNoMoreSpansForButton,
        EndedSpanEarly,
        EndedSpanCorrectlyBeforeReminder,
        ShowReminderEndSpan,
        EndedSpanCorrectlyAfterReminder,
        EndedSpanLate,
        MissedEndSpanAutoEnded,
        EndedSpanButNoMoreSpansForButton,
        EndedExtendedPartialSpanEarly,
        EndedExtendedPartialSpanLate,
    }

    /// <summary>The responses of a MART trial, as entries of what happened.</summary>
    public class CyvetiaMartResponseOutput
    {
        /// <summary>What an entry is: the first deadlines asked for, a deadline passing, a press.</summary>
        public enum EntryType
        {
            RequestInitialDeadlines,
            DeadlineReachedNoAction,
            UserButtonPress,
        }
    }
}
