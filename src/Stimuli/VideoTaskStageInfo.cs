/*
 * Describes a battery stage that plays one downloadable video. Its labels come from StageLabel,
 * and it always asks for vertical sync. Deserialize rewrites flat video keys into the nested Video
 * object before the base class reads the data.
 */
#nullable enable
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Downloadable;
using LightJson;

namespace Stimuli
{
    [PropertyChoiceInfo("Video Task")]
    [PropertyChoiceTitle("Video Task", "VideoTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Video Task")]
    public class VideoTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <inheritdoc />
        public override string DisplayStageTypeText { get { return "Video Task"; } }

        /// <inheritdoc />
        public override string DisplayText => StageLabel;

        /// <inheritdoc />
        public override string DisplayName => StageLabel;

        /// <summary>
        /// Nullable, so a stage can exist before a video is assigned.
        /// </summary>
        [DisplayPropertyGroupInline("Video", "Video")]
        public DownloadableFileRaw? Video { get; set; }

        /// <inheritdoc />
        public override void Deserialize(JsonObject data)
        {
            // Rewriting happens only when both keys are present; with just one, the data passes
            // through unchanged. The caller's JsonObject is changed in place.
            if (data.ContainsKey("VideoURL") && data.ContainsKey("VideoName"))
            {
                var url = data["VideoURL"].AsString;
                var displayName = data["VideoName"].AsString;

                data.Remove("VideoURL");
                data.Remove("VideoName");

                // The nested object is given the "Type" name DownloadableFileRaw so that base
                // deserialization can build the Video property from it.
                data["Video"] = new JsonObject
                {
                    ["Type"] = "DownloadableFileRaw",
                    ["URL"] = url,
                    ["DisplayName"] = displayName
                };
            }
            base.Deserialize(data);
        }

        /// <summary>
        /// Video stages always request vertical sync.
        /// </summary>
        public override bool IsVSyncRequired() => true;
    }
}
