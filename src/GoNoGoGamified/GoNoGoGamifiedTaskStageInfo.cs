using System.Collections.Generic;
using System.Linq;
using Downloadable;
using GamifiedTask;
using GoNoGoGamified;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// A GoNoGo stage played as the runner game: the GoNoGo settings, the game's own properties,
    /// the environment bundle and the player model bundles (each named by its display name, which
    /// the environment asset's player model name picks).
    /// </summary>
    [PropertyChoiceTitle("GoNoGo Gamified Task", "GoNoGoGamifiedTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "GoNoGo Gamified Task")]
    public class GoNoGoGamifiedTaskStageInfo : GoNoGoTaskStageInfo, IGamifiedTaskStageInfo, IEnvironmentBundle, IPlayerPrefabBundle
    {
        public override string DisplayStageTypeText => "GoNoGo Gamified Task";

        [AppendSelection(typeof(GoNoGoGamifiedPropertyGroup))]
        public IGamifiedPropertyGroup GamifiedProperties { get; set; }

        [AppendSelection(typeof(DownloadableAssetBundle))]
        public DownloadableAssetBundle EnvironmentAssetBundle { get; set; }

        [PropertyGroupList("PlayerPrefabBundles", true)]
        [AppendAddition(new[] { typeof(DownloadableAssetBundle) })]
        public List<DownloadableAssetBundle> PlayerPrefabBundles { get; set; }

        public DownloadableAssetBundle GetPlayerPrefabBundle(string playerModelName) =>
            PlayerPrefabBundles?.FirstOrDefault(x => x.DisplayName == playerModelName);
    }
}
