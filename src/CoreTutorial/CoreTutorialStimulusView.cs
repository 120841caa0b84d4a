/*
 * Stimulus view with no visual work: present and dismiss do nothing and both return false.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace CoreTutorial
{
    public class CoreTutorialStimulusView : GeneralTaskView
    {
        #region Implement: GeneralTaskView - Combined Lifecycle

        protected override bool DoPresent()
        {
            return false;
        }

        protected override bool DoDismiss()
        {
            return false;
        }
        #endregion
    }
}
