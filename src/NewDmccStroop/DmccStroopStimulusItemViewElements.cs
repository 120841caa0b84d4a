using JALVOTIA.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewDmccStroop
{
    /// <summary>
    /// Scene references for one stimulus slot: the word label on its background, the fixation
    /// point, and the containers the flanker patches are cloned into.
    /// </summary>
    public class DmccStroopStimulusItemViewElements : CoreStimulusViewElements
    {
        public TextMeshProUGUI label;
        public Image BackgroundImage;
        public Transform focusContainer;

        public Transform FlankersContainer;
        public Transform FlankersContainerBefore;
        public Transform FlankersContainerCenter;
        public Transform FlankersContainerAfter;
        /// <summary>Templates cloned for each flanker and for the centre patch.</summary>
        public GameObject Flankers;
        public GameObject FlankerCenter;

        /// <summary>Set by the view to the cloned centre patch, so its colour can change later.</summary>
        [System.NonSerialized]
        public Image StimulusFlankerImage;
    }
}
