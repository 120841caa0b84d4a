using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View Elements for an individual response item (in main view) or response subview.
    /// Implements the ITaskViewElements protocol.
    /// </summary>
    public class EFMatRuleSwitchResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform    container;
        /// <summary>
        /// Its alpha marks the whole item as enabled (1) or disabled (0.3).
        /// </summary>
        public CanvasGroup  canvasGroup;

        public Image        image;
        public Button       button;
        /// <summary>
        /// Cleared to empty for shape responses, so it shows only in letter/number mode.
        /// </summary>
        public Text         letterNumResponse;
    }
}
