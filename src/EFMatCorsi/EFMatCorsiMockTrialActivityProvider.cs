/*
 * Provides the Corsi mock-trial tutorial activity. It creates the activity only once, and copies
 * this provider's isComplex flag onto it on every CreateActivity call.
 */
using EFMat;
using KAUI;
using TaskViewPresenter;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiMockTrialActivityProvider : MockTrialActivityProvider
    {
        public bool isComplex;
        protected override void CreateActivity()
        {
            if (this.Activity == null)
            {
                this.Activity = new EFMatCorsiMockTrialTutorialActivity();
            }
            (Activity as EFMatCorsiMockTrialTutorialActivity).isComplex = isComplex;

        }
    }
}
