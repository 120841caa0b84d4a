/*
 * Builds the rule-switch variant of the congruency task by overriding the base builder's factories
 * so they return rule-switch types for the task, views, loggers, accumulator and sequence
 * controller. The stimulus and response element factories return null, and the item configurator
 * is chosen by a stim type string.
 */
using EFMatCongruency;
using CoreSequence;
using TaskPattern;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
    {

        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatRuleSwitchTaskView();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatRuleSwitchStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatRuleSwitchResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new EFMatRuleSwitchTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new EFMatRuleSwitchSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new EFMatRuleSwitchAccumulator();
        }

        /// <summary>
        /// Matches the exact string: only "LetterNumbers" gets the letter-number configurator, and
        /// any other key, including null, gets the general one.
        /// </summary>
        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
            if (stimTypeKey == "LetterNumbers") {
                return new EFMatRuleSwitchLetterNumberItemConfigurator();
            }
            return new EFMatRuleSwitchItemConfigurator();
        }

        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new EFMatRuleSwitchTrialSequenceController();
        }

        /// <summary>
        /// Every stim type maps to "default"; passing that result to ItemConfiguratorWithKey gives
        /// the general configurator.
        /// </summary>
        protected virtual string StimTypeToKey(EFMatCongruencyDatasetItem.StimType stimType)
        {
            return "default";
        }

    }

}
