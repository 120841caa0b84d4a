/*
 * Configures the response view: the item config that drives its buttons, feedback timing, keyboard
 * input settings and when feedback is shown.
 */
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiResponseViewConfig : ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
    {
        public MuriMultiItemConfig itemConfig;
        public MuriMultiTimingConfig timingConfig;
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
        public MuriFeedbackSettings feedbackSettings;
    }
}
