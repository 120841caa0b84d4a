/*
 * Supplies the flanker mock trial view, logging every call but creating the view only the first
 * time.
 */
using UnityEngine;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log($"[EFMatFlankerMockTrialProvider] CreateView\n");

            if(View == null)
            {
                View = new EFMatFlankerMockTrialView();
            }
        }
    }
}
