/*
 * Layout settings for the flanker answer buttons: a scale that sets how far they are inset, and x
 * and y offsets for each button.
 */
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseViewConfig : EFMatCongruencyResponseViewConfig
    {
        public float panelScale;
        public float offsetAX;
        public float offsetAY;
        public float offsetBX;
        public float offsetBY;

    }
}
