using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;

namespace Stimuli
{
    /// <summary>
    /// An assessment: a named task configuration with its stage precursor and frame rate, stored
    /// on its own (shared) or inside a LocalAssessment stage. The BatteryManager runs it on the
    /// panel of its task configuration's type.
    /// </summary>
    [PropertyChoiceTitle("Assessment", "Assessment")]
    public partial class AssessmentInfo : CommonPropertyGroup
    {
        [DisplayInputField("Name")]
        public string Name { get; set; }

        [AppendSelection(typeof(NoStagePrecursor), typeof(BooleanConditionalStagePrecursor), typeof(StringComparisonStagePrecursor), typeof(ScriptConditionalStagePrecursor))]
        public IStagePrecursor StagePrecursor { get; set; }

        [AppendSelection(typeof(NoStageTargetFrameRate), typeof(StageTargetFrameRate))]
        public IStageTargetFrameRate StageTargetFrameRate { get; set; }

        /// <summary>
        /// The sounds the assessment's audio tasks play.
        /// </summary>
        [AppendSelection(typeof(StimulusCollection))]
        public StimulusCollection StimulusCollection { get; set; }

        /// <summary>
        /// How the assessment's tasks show feedback and their parameters while it is tested.
        /// </summary>
        [AppendSelection(typeof(TestingFeatures))]
        public ITestingFeatures TestingFeatures { get; set; }

        /// <summary>
        /// The task the assessment runs, with its settings ("Task Configuration" in the JSON).
        /// </summary>
        public IPropertyGroup TaskConfiguration { get; set; }

        /// <summary>
        /// Standard assessments ship with the program and are never overwritten in place.
        /// </summary>
        public bool Standard { get; set; }

        public string filePath;

        public AssessmentInfo() { }

        public AssessmentInfo(JsonObject data, bool standard)
        {
            Standard = standard;
            Deserialize(data);
        }

        private const string TaskConfigurationKey = "Task Configuration";

        /// <summary>
        /// The task configuration is any titled property group, named by its "Type".
        /// </summary>
        public override void Deserialize(JsonObject data)
        {
            base.Deserialize(data);
            TaskConfiguration = data.ContainsKey(TaskConfigurationKey) && data[TaskConfigurationKey].IsJsonObject
                ? StageReader.Read<IPropertyGroup>(data[TaskConfigurationKey].AsJsonObject, this)
                : null;
        }

        public JsonObject Serialize()
        {
            JsonObject data = PropertyGroupExtensions.Serialize(this);
            if (TaskConfiguration != null) data[TaskConfigurationKey] = TaskConfiguration.Serialize();
            return data;
        }

        /// <summary>
        /// A copy made through the assessment's JSON, so running it leaves the stored one as it was.
        /// </summary>
        public AssessmentInfo Clone() => new AssessmentInfo(this.Serialize(), Standard) { filePath = filePath };

        public void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            (TaskConfiguration as BatteryStageInfo)?.PopulateModuleTypes(moduleTypes);
        }

        /// <summary>
        /// Each controlled parameter of the assessment (its stimuli and task) with the step its
        /// algorithm has set, by the parameter's path: what a trial record logs.
        /// </summary>
        public JsonObject GetLoggedParameters()
        {
            JsonObject parameters = new JsonObject();
            foreach (ControlledParameterTemplate template in ControlledParameterTemplate.Gather(this))
            {
                parameters[template.Name] = template.StepValue;
            }
            return parameters;
        }

        /// <summary>
        /// The controlled parameters as "path: step" lines, for the parameter panel shown while
        /// testing.
        /// </summary>
        public string GetControlledParameterDisplay() =>
            string.Join("\n", ControlledParameterTemplate.Gather(this).Select(t => $"{t.Name}: {t.StepValue}"));

        /// <summary>
        /// Writes the assessment's output fields into the script context and returns its results:
        /// the task algorithm's final state (with its threshold, where it keeps one) and the steps
        /// the controlled parameters ended on.
        /// </summary>
        public JsonArray PopulateOutputs(GlobalRuntimeContext context)
        {
            this.PopulateScriptContextOutputs(context);
            IAlgorithm algorithm = (TaskConfiguration as ITaskConfiguration)?.GetAlgorithm();
            JsonObject result = algorithm?.GetTrialMetaData() ?? new JsonObject();
            result["Parameters"] = GetLoggedParameters();
            return new JsonArray { result };
        }
    }
}
