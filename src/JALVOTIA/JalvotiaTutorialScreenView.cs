/*
 * Screen view for one tutorial page, plus the element set it shows. JalvotiaTutorialTros picks an
 * element set per tutorial key from TutorialElementsProvider, passes it to SetElements and
 * presents it. Dismissing only deactivates that set's Container, so the next page's elements can
 * replace it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Michsky.MUIP;
using CoreTP;

using Transform = UnityEngine.Transform;

namespace JALVOTIA
{
    // View for the entire tutorial screen
    public class JalvotiaTutorialScreenView : CoreTroActivityView
    {
        protected override void DoDismiss()
        {
            Elements.Container.gameObject.SetActive(false);
        }
    }

    public class JalvotiaTutorialScreenViewElements : CoreTroActivityViewElements
    {
        public Image background;
        public Transform layoutContainer;
        public VerticalLayoutGroup layoutGroup;
        public Transform instructionsContainer;
        public LayoutElement instructionsLayoutElement;
        public Transform trialContainer;
        public LayoutElement trialLayoutElement;
        public Transform footerContainer;
        public LayoutElement footerLayoutElement;

        public TMP_Text txt_instructions;
        public TMP_Text txt_footer;
        public Transform overlayContainer;
    }
}
