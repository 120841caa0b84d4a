/*
 * Scene references an info view writes to: the content it shows and hides, the title, body and tip
 * text, and the continue button whose click finishes the view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TaskPattern;
using TMPro;

namespace EFMat {
    public class EFMatInfoViewElements: MonoBehaviour, ITaskViewElements
    {
        [SerializeField] public Transform container;
        [SerializeField] public Transform content;

        [SerializeField] public TMP_Text title;
        [SerializeField] public TMP_Text body;
        [SerializeField] public TMP_Text tip;
        [SerializeField] public Button continueButton;
        [SerializeField] public TMP_Text continueButtonLabel;
        
        
        [SerializeField] public EFMatInfoAuxViewElements auxViewElements;
    }
}
