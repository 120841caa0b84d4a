/*
 * Collects named summary values and returns them through an output object. The output object is
 * created on the first trial result and given the stats object at that moment. Subclasses add
 * per-trial work through DoAddResults and can supply their own output type through
 * CreateOutputObject.
 */
using TaskPattern;

namespace EFMat {
public class EFMatAccumulator: GeneralTaskAccumulator
{
    protected EFMatAccumulatorOutput AccumulatorOutput;

    /// <summary>
    /// Summary columns by name.
    /// </summary>
    public EFMatAccumulatorStats stats = new EFMatAccumulatorStats();

    public void SetStatValue(string key, double value)
    {
        stats[key] = value;
    }
    
    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
        if (AccumulatorOutput == null)
        {
            AccumulatorOutput = CreateOutputObject();
            AccumulatorOutput.stats = stats;
        }
       
        DoAddResults(taskTrialResult, trialOutput);
    }
    
    protected virtual void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
        // Hook
    }

    protected virtual EFMatAccumulatorOutput CreateOutputObject()
    {
        return new EFMatAccumulatorOutput();
    }
    
    public override ITaskAccumulatorOutput Output()
    {
        // Returns null until AddResults has run at least once.
        return AccumulatorOutput;
    }
}
}
