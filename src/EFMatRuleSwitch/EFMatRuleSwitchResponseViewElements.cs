using System.Linq;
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
    /// View Elements for the response view.
    /// Inherits from EFMatCongruencyResponseViewElements.
    /// </summary>
    public class EFMatRuleSwitchResponseViewElements : EFMatCongruencyResponseViewElements
    {
        /// <summary>
        /// Response A is anchored to the camera's lower-left corner and answers 0; B is anchored to
        /// the lower-right corner and answers 1.
        /// </summary>
        public EFMatRuleSwitchResponseItemViewElements    responseA;
        public EFMatRuleSwitchResponseItemViewElements    responseB;
        
        //For viewport anchoring:
        public Camera cam; //This is the Game camera
    }
}
