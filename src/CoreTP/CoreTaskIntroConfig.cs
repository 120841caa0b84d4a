/*
 * Intro settings: three seconds of auto-continue by default, with expiry also standing in for the
 * user's tap.
 */
namespace CoreTP
{
    public class CoreTaskIntroConfig : ICoreTroActivityConfig
    {
        public bool WaitForUser {get; set;}
        public float AutoContinueDuration {get; set;} = 3.0f;
        public bool AutoContinueCancelsWaitForUser {get; set;} = true;
    }
}
