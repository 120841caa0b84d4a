/*
 * Bundles the item labels and colours, the timing, and the keyboard input settings that the
 * response view reads each time it is presented.
 */
using TaskPattern;
using JALVOTIA.Core;
namespace VelveTor
{
    /// <summary>
    /// Per-trial settings built by VelveTorTask.NextResponseViewConfig.
    /// </summary>
    public class VelveTorResponseViewConfig : ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
    {
        public VelveTorItemConfig itemConfig;
        public VelveTorTimingConfig timingConfig;
        public NewGeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    }
}
