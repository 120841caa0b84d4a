/*
 * Tutorial variant of the simple reaction-time builder that only swaps in a tutorial trial
 * sequence controller keyed by the stage-info context id.
 */
using PolyRulesGoNoGo.Shared;
using Stimuli;
using TaskPattern;

namespace GoNoGo
{
	public class GoNoGoSimpleRTTutorialTaskBuilder : GoNoGoSimpleRTTaskBuilder
	{
        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new GoNoGoTutorialTrialSequenceController(GlobalServiceProvider.GetContextId<GoNoGoTaskStageInfo>());
        }
	}
}
