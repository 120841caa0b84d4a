/*
 * Extends the task view so that each info refresh, after the base view has updated, is also
 * broadcast as a task event carrying both termination-rule info sources.
 */
namespace GoNoGoGamified
{
    using GoNoGo;
    using PolyRulesGoNoGo.Shared;

    public class GoNoGoGamifiedTaskView : GoNoGoTaskView
    {
        bool hasSetupStartTime;
        public override void RefreshInfo(ITerminationRulesInfoSource collectibleInfoSource, ITerminationRulesInfoSource navInfoSource)
        {
            base.RefreshInfo(collectibleInfoSource, navInfoSource);
            TaskEventManager.Instance.TriggerEvent(TaskEvent.UpdateInfoCustom, (collectibleInfoSource, navInfoSource));
        }
    }
}
