/*
 * Sets up the flanker mock-trial tutorial. It builds its tutorial view once, wrapping the mock
 * trial view, and configures it to run its sequences back to back without waiting for the user,
 * reusing the configured info view settings.
 */
using KAUI.Core;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialTutorialActivity : MockTrialActivity
    {
        protected override void CreateView()
        {
            if(View == null)
            {
                MockTrialActivityView specificView = new EFMatFlankerMockTrialTutorialActivityView();
                View = specificView.SetMockTrialView(MockTrialView());
            }
        }

        protected override void SetViewConfig()
        {
            View.SetConfig(new MockTrialActivityViewConfig{
                autoContinueAfterSequences = true,
                waitForUserToContinue = false,
                infoViewConfig = _config.infoViewConfig
            });
        }
    }
}
