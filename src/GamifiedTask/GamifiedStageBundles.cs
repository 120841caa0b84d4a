using Downloadable;

namespace GamifiedTask
{
    /// <summary>A gamified stage whose game environment comes from a downloaded asset bundle.</summary>
    public interface IEnvironmentBundle
    {
        DownloadableAssetBundle EnvironmentAssetBundle { get; }
    }

    /// <summary>A gamified stage whose player models come from downloaded asset bundles, one a model.</summary>
    public interface IPlayerPrefabBundle
    {
        /// <summary>The bundle of the named player model; null when the stage has none by that name.</summary>
        DownloadableAssetBundle GetPlayerPrefabBundle(string playerModelName);
    }
}
