/*
 * Shows or hides the submit button according to its config, clears the selection on each
 * presentation, and stamps the time of a tap before handing it to the base class; the responder
 * later reads that stamp.
 */
using TaskPattern;
using RALNOFEN.Utility;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace EFMatComparison
{
	public class EFMatComparisonResponseView : GeneralTaskResponseView
	{
		private double _responseTime;
		private double _presentationTime;
		private EFMatComparisonResponseViewElements _elements { get { return Elements as EFMatComparisonResponseViewElements; } }
		protected EFMatComparisonResponseViewConfig _config { get { return Config as EFMatComparisonResponseViewConfig; } }

		protected override bool DoPresent()
		{
			_elements?.container?.gameObject.SetActive(true);

			if (_config.useSubmit)
			{
				_elements.button.gameObject.SetActive(true);
			}
			else
			{
				_elements.button.gameObject.SetActive(false);
			}

			// -1 marks that no button has been selected yet for the new trial.
			_selectedButtonNum = -1;

			return false;
		}

		protected override void AddListeners()
		{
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

		protected override void TappedButton(int index)
		{
			// Taken before base.TappedButton runs, so the stamp is already in place during
			// anything that call triggers.
			_responseTime = Epoch.Time;

			EnableButtons(false);
			base.TappedButton(index);
		}

		public double GetResponseTime()
		{
			return _responseTime;
		}
	}
}
