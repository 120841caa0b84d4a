/*
 * Holds the references to the two response buttons and their text labels.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace MNRead
{
    public class MNReadResponseViewElements : GeneralTaskResponseViewElements
    {
        public Button responseAButton;
        public Text responseAText;

        public Button responseBButton;
        public Text responseBText;
    }
}
