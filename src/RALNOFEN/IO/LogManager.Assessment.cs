using LightJson;

// The assessment form of the trial log, apart because it rests on the stage types of Stimuli.
public static partial class LogManager
{
    /// <summary>
    /// A trial log for an assessment run, named after the assessment and headed by its task type,
    /// its settings and the runtime values.
    /// </summary>
    public static GeneralPartLog CreateNewAssessmentLogFile(
        string assessmentName,
        Stimuli.TaskType taskType,
        Stimuli.AssessmentInfo assessment,
        JsonObject scriptContext)
    {
        return new GeneralPartLog(assessmentName, new JsonObject
        {
            { "TaskType", taskType.ToString() },
            { "Assessment", assessment?.Serialize() },
            { "ScriptContext", scriptContext }
        });
    }
}
