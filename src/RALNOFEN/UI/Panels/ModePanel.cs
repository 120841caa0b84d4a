using UnityEngine;

namespace RALNOFEN.UI.Panels
{
    using MonoBehaviour = UnityEngine.MonoBehaviour;

    /// <summary>
    /// A screen of the program that the menu shows one at a time: it is told when it comes to
    /// the front and when it leaves it.
    /// </summary>
    public abstract class ModePanel : MonoBehaviour
    {
        public abstract void FocusAcquired();

        public abstract void FocusLost();
    }
}
