/*
 * Holds the response view's two buttons, A and B, and the text label of each, on top of the core
 * response view elements.
 */
using RALNOFEN.Audio;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using NewMuri;

namespace MNRead
{
    public class MNReadNewResponseViewElements : CoreResponseViewElements
    {
        public Button responseAButton;
        public Text responseAText;
        public Button responseBButton;
        public Text responseBText;
    }
}
