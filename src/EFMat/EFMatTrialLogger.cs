using LightJson;
using TaskPattern;

namespace EFMat {
/// <summary>
/// All three trial hooks are empty here, so nothing is recorded unless a subclass overrides them.
/// </summary>
public class EFMatTrialLogger: GeneralTaskTrialLogger
{
    public JsonObject serializedStageInfo;
    public JsonObject serializedScriptContext;
    /// <summary>
    /// Stored only; no code in this class reads it.
    /// </summary>
    public bool includeFeedbackTimeInReactionTime;
    
    public string logName;
    public double startTime;
    
    public virtual void BeginTrialLogger()
    {
        // Hook
    }
    
    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
        // Hook
    }
    
    public virtual void EndTrialLogger()
    {
        // Hook
    }
}
}
