/*
 * Response view that shows its container when presented and stamps the time of each button tap.
 * TappedButton records Epoch.Time before passing the tap to the base class. GetResponseTime
 * returns that stamp, or 0 if no tap has happened yet.
 */
using RALNOFEN.Core;
using RALNOFEN.Formats;
using RALNOFEN.Localization;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
	public class EFMatCongruencyResponseView : GeneralTaskResponseView
    {
        private double _responseTime;

        private EFMatCongruencyResponseViewElements _elements => Elements as EFMatCongruencyResponseViewElements;

	    protected override bool DoPresent()
	    {
	        _elements.container.gameObject.SetActive(true);
	        // -1 marks that no button has been chosen yet in this presentation.
	        _selectedButtonNum = -1;
	        return false;
	    }

        protected override void AddListeners()
        {
            // RemoveListeners runs first, so enabling the buttons always follows a disable.
            RemoveListeners();
            EnableButtons(true);
        }

        protected override void RemoveListeners()
        {
            EnableButtons(false);
        }

        private void EnableButtons(bool enable)
        {
        }
        #region Button Callbacks

        protected override void TappedButton(int index)
        {
            // The time is stamped before the base class handles the tap.
            _responseTime = Epoch.Time;
            EnableButtons(false);
            base.TappedButton(index);
        }
        #endregion
        #region EFMatCongruencyResponseView

        public double GetResponseTime()
        {
            return _responseTime;
        }
        #endregion
    }
}
