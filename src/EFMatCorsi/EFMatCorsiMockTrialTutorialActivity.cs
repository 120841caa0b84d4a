using EFMat;
using KAUI;
using TaskPattern;
using TaskViewPresenter;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiMockTrialTutorialActivity : MockTrialActivity
    {
        public bool isComplex;
        /// <summary>
        /// Built only once, bound to this activity's mock trial view.
        /// </summary>
        protected override void CreateView()
        {
            if (this.View == null)
            {
                this.View = new EFMatCorsiMockTrialTutorialActivityView().SetMockTrialView(this.MockTrialView());
            }
        }
        /// <summary>
        /// Sequences run on without waiting for a tap. isComplex passes through to the view, where
        /// it decides whether the sequences after the "simple" one run.
        /// </summary>
        protected override void SetViewConfig()
        {
            this.View.SetConfig(new EFMatCorsiMockTrialTutorialActivityViewConfig()
            {
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = this._config.infoViewConfig,
                isComplex = isComplex
            });
        }
    }
}
