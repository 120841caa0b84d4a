/*
 * Activity that shows a mock trial. It builds its view once, around the mock trial view that its
 * config's provider gives, sets auto-continue off with the config's info view settings, and plays
 * it. A view event dismisses the view and ends the activity; when play finishes, the view is
 * dismissed with no callback.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;
using EFMat;

namespace EFMat {
public class MockTrialActivity: EFMatTroActivity
{
    protected MockTrialActivityConfig _config => Config as MockTrialActivityConfig;
    protected override void PlayActivity()
    {
       _view.Play();
    }

    protected override void CreateView()
    {
        if (View != null) return;
        
        MockTrialActivityView v = new MockTrialActivityView().SetMockTrialView(MockTrialView());
        
        View = v;
    }
    
    protected EFMatMockTrialView MockTrialView()
    {
        // With no config or no provider, the view is built with a null mock trial view.
        if (_config == null) return null;
        if (_config.mockTrialProvider == null) return null;

        return _config.mockTrialProvider.MockTrialView();
    }
    
    protected override void SetViewConfig()
    {
        // _config must be set here, since its infoViewConfig is read without a null check.
        View.SetConfig(new MockTrialActivityViewConfig
        {
            autoContinueAfterDelay = false,
            autoContinueDelayDuration = 5f, 
            
            infoViewConfig = _config.infoViewConfig    
        });
    }

    protected override void OnViewEvent(ITaskView sender)
    {
        _view.Dismiss(SomeDone);
        End();
    }
    
    protected override void PlayActivityDone()
    {
        _view.Dismiss(null);
    }
    
    protected void SomeDone(ITaskView sender)
    {
    }
}
}
