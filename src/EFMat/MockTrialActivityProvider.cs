/*
 * Hands out one mock trial activity, created on first request and configured with the stored
 * config. MockTrialActivity returns the cached activity if there is one; otherwise CreateActivity,
 * empty here, must create it, and if it does not, null is returned. SetConfig reconfigures an
 * existing activity at once, so config and activity match whichever is set first.
 */
using TaskPattern;
using UnityEngine;

namespace EFMat {
public class MockTrialActivityProvider
{
    protected MockTrialActivityConfig Config { get; set; }
    protected MockTrialActivity Activity { get; set; }
    protected string ActivityID { get; private set; }

    public MockTrialActivityProvider SelectActivityID(string activityId)
    {
        ActivityID = activityId;
        return this;
    }
    
    public MockTrialActivityProvider SetConfig(MockTrialActivityConfig config)
    {
        Config = config;
        Activity?.Configure(config);

        return this;
    }

    public virtual MockTrialActivity MockTrialActivity()
    {
        if (Activity != null) return Activity;
        
        CreateActivity();

        if (Activity == null) return null;

        Activity.Configure(Config);

        return Activity;
    }

    public virtual MockTrialActivityConfig ActivityConfig()
    {
        return null;
    }
    
    protected virtual void CreateActivity()
    {
        
    }
}
}
