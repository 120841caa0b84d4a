/*
 * Shows the progress slider; presenting makes the container visible and resets the bar to zero.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;

namespace EFMatComparison
{
    public class EFMatComparisonProgressBar : GeneralTaskView
    {
        private EFMatComparisonProgressBarViewElements _elements { get { return Elements as EFMatComparisonProgressBarViewElements; } }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            UpdateProgress(0f);
            return false;
        }

        public void UpdateProgress(float value)
        {
            // Sets the slider without firing its value-changed listeners.
            _elements.slider.SetValueWithoutNotify(value);
        }
    }
}
