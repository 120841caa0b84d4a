using UnityEngine;

namespace NewBack2
{
    /// <summary>
    /// What one trial shows: the probe image, its outline colour, the two answer labels and how
    /// long the stimulus and the answer wait last, in seconds.
    /// </summary>
    public class Back2ItemConfig
    {
        public Sprite image;
        public Color outlineColor = Color.white;
        public string choiceA;
        public string choiceB;
        public float stimDisplayTime;
        public float responseTimeOutTime;
    }
}
