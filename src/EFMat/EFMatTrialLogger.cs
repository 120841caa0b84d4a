using System.Collections.Generic;
using System.Reflection;
using LightJson;
using TaskPattern;

namespace EFMat {
/// <summary>
/// BeginTrialLogger and EndTrialLogger are empty hooks. AddResults puts the result's public fields
/// into the current row of the task log, which is written once a subclass has added its columns.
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
        if (row == null)
        {
            row = new JsonObject();
        }
        foreach (FieldInfo field in taskTrialResult.GetType().GetFields())
        {
            row[field.Name] = ToJsonValue(field.GetValue(taskTrialResult));
        }
    }
    
    public virtual void EndTrialLogger()
    {
        // Hook
    }

    /// <summary>
    /// The columns of a row of the task log; a row is written once each column has its value.
    /// </summary>
    protected List<string> columns;
    private GeneralPartLog taskLog;
    private JsonObject row;

    /// <summary>
    /// Opens the task log under logName; subclasses add their columns after this.
    /// </summary>
    protected virtual void CreateTaskLog()
    {
        taskLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);
        columns = new List<string>();
    }

    protected void AddToLog(string key, object value)
    {
        if (taskLog == null)
        {
            CreateTaskLog();
        }
        if (row == null)
        {
            row = new JsonObject();
        }
        row[key] = ToJsonValue(value);
        if (columns.TrueForAll(row.ContainsKey))
        {
            taskLog.LogJsonObject(row);
            row = null;
        }
    }

    private static JsonValue ToJsonValue(object value)
    {
        switch (value)
        {
            case null: return JsonValue.Null;
            case JsonValue json: return json;
            case string text: return text;
            case bool flag: return flag;
            case int number: return number;
            case long number: return number;
            case float number: return number;
            case double number: return number;
            default: return value.ToString();
        }
    }
}
}
