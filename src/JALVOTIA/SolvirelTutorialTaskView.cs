/*
 * Tutorial variant of SolvirelTaskView whose present shows the container and the blank opaque view
 * together. Dismissing is inherited and hides only the container.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
    public class SolvirelTutorialTaskView : SolvirelTaskView
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        private SolvirelTaskViewElements _elements => Elements as SolvirelTaskViewElements;


        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.blankOpaqueView.gameObject.SetActive(true);
            return false;
        }
    }
}
