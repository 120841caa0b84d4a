using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Parameters;
using Serialization;

namespace Stimuli
{
    /// <summary>
    /// A named list of stages, run in order by the BatteryManager, and the stage configurations
    /// the battery carries. Loads from and saves to its JSON file.
    /// </summary>
    public class BatteryInfo
    {
        private static class Keys
        {
            public const string Name = "Name";
            public const string Type = "Type";
            public const string Stages = "Stages";
            public const string Configurations = "Configurations";
        }

        public string Name { get; set; }

        public List<BatteryStageInfo> Stages { get; } = new List<BatteryStageInfo>();

        public List<IBatteryStageConfiguration> Configurations { get; } = new List<IBatteryStageConfiguration>();

        public int StageCount => Stages.Count;

        /// <summary>
        /// Where the battery was loaded from or saved to, set by BatterySerialization.
        /// </summary>
        public string filePath;

        public BatteryFolder batteryFolder = BatteryFolder.Custom;

        public BatteryInfo(string name, params BatteryStageInfo[] stages)
        {
            Name = name;
            Stages.AddRange(stages);
        }

        /// <summary>
        /// Reads a battery file. Each stage is built from its "Type" key, the PropertyChoiceTitle
        /// key of its stage class.
        /// </summary>
        public BatteryInfo(JsonObject data, BatteryFolder folder)
        {
            batteryFolder = folder;
            Name = data[Keys.Name].AsString;

            if (data.ContainsKey(Keys.Stages))
            {
                foreach (JsonValue stage in data[Keys.Stages].AsJsonArray)
                {
                    // A stage type this build lacks is left out (with an error), so the
                    // battery's other stages still load.
                    BatteryStageInfo stageInfo = StageReader.Read<BatteryStageInfo>(stage.AsJsonObject);
                    if (stageInfo == null)
                    {
                        UnityEngine.Debug.LogError($"Battery {Name}: unknown stage type \"{stage["Type"].AsString}\" left out.");
                        continue;
                    }
                    Stages.Add(stageInfo);
                }
            }

            if (data.ContainsKey(Keys.Configurations))
            {
                foreach (JsonValue configuration in data[Keys.Configurations].AsJsonArray)
                {
                    var stageConfiguration = StageReader.Read<IBatteryStageConfiguration>(configuration.AsJsonObject);
                    if (stageConfiguration != null) Configurations.Add(stageConfiguration);
                }
            }
        }

        public JsonObject Serialize()
        {
            var stages = new JsonArray();
            foreach (var stage in Stages)
            {
                stages.Add(stage.Serialize());
            }

            var data = new JsonObject
            {
                [Keys.Name] = Name,
                [Keys.Type] = batteryFolder.ToString(),
                [Keys.Stages] = stages
            };

            if (Configurations.Count > 0)
            {
                var configurations = new JsonArray();
                foreach (var configuration in Configurations)
                {
                    configurations.Add(configuration.Serialize());
                }
                data[Keys.Configurations] = configurations;
            }

            return data;
        }

        public T GetConfiguration<T>() where T : class, IBatteryStageConfiguration
            => Configurations.OfType<T>().FirstOrDefault();
    }
}
