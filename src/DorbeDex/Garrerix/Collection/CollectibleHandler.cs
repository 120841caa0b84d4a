using UnityEngine;

namespace DorbeDex.Garrerix.Collection
{
    /// <summary>
    /// Tells the player whether this frame's click or touch went to a collectible (a Tappable
    /// took it), so that it is not also a jump.
    /// </summary>
    public static class CollectibleHandler
    {
        private static int tapFrame = -1;

        internal static void TapHandled()
        {
            tapFrame = Time.frameCount;
        }

        public static bool HandleMouseInput()
        {
            return Input.GetMouseButtonDown(0) && tapFrame == Time.frameCount;
        }

        public static bool HandleTouchInput(Touch touch)
        {
            return touch.phase == TouchPhase.Began && tapFrame == Time.frameCount;
        }
    }
}
