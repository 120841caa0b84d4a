/*
 * Summary logger carrying a log name, a start time and serialized stage and script context;
 * Finalize does nothing with the accumulator output.
 */
using LightJson;
using TaskPattern;

namespace EFMat{

public class EFMatSummaryLogger: GeneralTaskSummaryLogger
{
    public JsonObject serializedStageInfo;
    public JsonObject serializedScriptContext;
    public string logName;
    public double startTime;
    
    public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
    {

    }
}
}
