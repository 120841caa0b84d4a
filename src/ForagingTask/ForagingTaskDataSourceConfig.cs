/*
 * Settings for ForagingTaskDataSource: the task config, the asset set and dataset id used for
 * lookup, and an optional JSON override.
 */
using JALVOTIA;
using TaskPattern;
using LightJson;
using NewMuri;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskDataSourceConfig : ITaskDataSourceConfig
    {
        public ForagingTaskConfig TaskConfig { get; set; }
        public DatasetSourceAssetSet DatasetSourceAssetSet { get; set; }
        public string DatasetId { get; set; }
        public JsonValue DatasetSourceJsonOverride { get; set; }
    }
}
