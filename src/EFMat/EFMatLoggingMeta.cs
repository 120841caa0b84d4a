/*
 * Plain holder of serialized stage and scripting context as JSON, plus a reaction-time flag, with
 * no behavior.
 */
using LightJson;
using UnityEngine;
using TaskPattern;


// ReSharper disable StringLiteralTypo


namespace EFMat{
public class EFMatLoggingMeta
{
    public JsonObject serializedBatteryStageInfo;
    public JsonObject serializedScriptingContext;
    public bool includeFeedbackTimeInReactionTime;

    public EFMatLoggingMeta()
    {
        
    }
}
}
