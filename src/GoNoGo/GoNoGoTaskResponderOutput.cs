/*
 * General responder output plus the collectible and navigation responses read from the view.
 */
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskResponderOutput : GeneralTaskResponderOutput
    {
        public GoNoGoCollectibleResponse CollectibleResponse { get; set; }

        public GoNoGoNavResponse NavResponse { get; set; }
    }
}
