/*
 * Input to VoiceTaskDataSource.Configure: the task config and the trial JSON override.
 */
using TaskPattern;
using LightJson;

namespace VoiceTask
{
    public class VoiceTaskDataSourceConfig : ITaskDataSourceConfig
    {
        public VoiceTaskConfig TaskConfig { get; set; }
        public JsonValue TrialBlockJsonOverride { get; set; }
    }
}
