/*
 * Scene component for the response screen: it holds the response blocks, the clear and done
 * buttons, the title and the distractor and congruency references, and it records the Epoch time
 * of the latest left mouse press for GetBtnDownTime.
 */
using System.Collections.Generic;
using TMPro;
using EFMatCorsiDistractor;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseViewElements: GeneralTaskResponseViewElements
    {   
		public List<EFMatCorsiResponseItemViewElements> items;
        public Button btnClear;
        public Button btnDone;
        public TMP_Text title;
        public double btnDownTime = 0;
        public EFMatCorsiDistractorResponseViewElements complexResponseView;
        public EFMatCongruencyStimulusSet congruencyStimulusSet;

        /// <summary>
        /// Only the frame in which mouse button 0 goes down overwrites btnDownTime, so it keeps the
        /// latest press, or 0 before any press.
        /// </summary>
        private void Update() {
            if (Input.GetMouseButtonDown(0)) {
                btnDownTime = RALNOFEN.Utility.Epoch.Time;
            }
        }
        public double GetBtnDownTime() {
            return btnDownTime;
        }
    }
}
