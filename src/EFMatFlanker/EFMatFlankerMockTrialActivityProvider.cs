/*
 * Supplies the flanker tutorial activity, creating it only when no activity exists yet and reusing
 * it afterwards.
 */
using UnityEngine;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialActivityProvider : MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            if(Activity == null)
            {
                Activity = new EFMatFlankerMockTrialTutorialActivity();
            }
        }
    }
}
