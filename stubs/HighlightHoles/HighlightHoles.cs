// Stand-in for the UI highlight-holes overlay package (namespace AV): a dimmed screen with round holes over highlighted items.
using UnityEngine;

namespace AV
{
    /// <summary>
    /// The overlay: its dimming colour, fade, blur and, when forceRadius is set, one radius for
    /// every hole. No rendering here: it keeps the values.
    /// </summary>
    public class HighlightHolesConfig : MonoBehaviour
    {
        public Color screenColor = new Color(0, 0, 0, 0.5f);
        public float fadeAmount;
        public float blurSize = 0.03f;
        public bool forceRadius = true;
        public float radius = 80;
    }

    /// <summary>One hole in the overlay, over the object it sits on.</summary>
    public class HighlightHole : MonoBehaviour
    {
        public float radius = 0.05f;
    }
}
