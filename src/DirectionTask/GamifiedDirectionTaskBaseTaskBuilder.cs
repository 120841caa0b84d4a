/*
 * Builder variant that swaps in the gamified responder, stimulus view and response view, so the
 * inherited build steps produce a gamified direction task. The responder casts to this response
 * view.
 */
using TaskPattern;

using GeneralBattery;

namespace DirectionTask
{
    public class GamifiedDirectionTaskBaseTaskBuilder : DirectionTaskBaseTaskBuilder
    {
        protected override GeneralTaskResponder UseResponder()
        {
            return new DirectionGamifiedTaskResponder();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new GamifiedDirectionTaskStimulusAdapter();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new GamifiedDirectionTaskResponseViewAdapter();
        }
    }
}
