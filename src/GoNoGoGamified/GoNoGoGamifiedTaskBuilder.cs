/*
 * Reuses the GoNoGo task builder but supplies the gamified task and response views, and gives no
 * response view elements.
 */
using GoNoGo;
using TaskPattern;

namespace GoNoGoGamified
{
    public class GoNoGoGamifiedTaskBuilder : GoNoGoTaskBuilder
    {
        protected override GeneralTaskView UseTaskView() => new GoNoGoGamifiedTaskView();

        protected override GeneralTaskResponseView UseResponseView() => new GoNoGoGamifiedTaskResponseViewAdapter();

        protected override ITaskViewElements UseResponseViewElements() => null;
    }
}
