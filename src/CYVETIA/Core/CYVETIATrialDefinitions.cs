using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Downloadable;
using UnityEngine;

namespace CYVETIA.Core
{
    /// <summary>A response button a trial definition names by id.</summary>
    public class CyvetiaButtonDefinition
    {
        public string id;
    }

    /// <summary>What all trials of a trial definition set share: their response buttons.</summary>
    public class CYVETIATrialDefinitionSetupBlock
    {
        public List<CyvetiaButtonDefinition> buttons;
    }

    /// <summary>One audio track of a task, by the name of its clip in the tracks' asset bundle.</summary>
    public class CYVETIAAudioTracksManifestEntry
    {
        public string id;
        public string assetName;
    }

    /// <summary>The audio tracks a task plays, in order.</summary>
    public class CYVETIAAudioTracksManifest
    {
        public List<CYVETIAAudioTracksManifestEntry> tracks = new List<CYVETIAAudioTracksManifestEntry>();

        /// <summary>
        /// The clips of the tracks, in order, from the downloaded bundle; a clip the bundle lacks
        /// is null. Faults when the bundle can't be opened.
        /// </summary>
        public Task<List<AudioClip>> LoadTracksFromBundle(DownloadableAssetBundle assetBundle)
        {
            if (assetBundle == null || !assetBundle.LoadBundle())
            {
                return Task.FromException<List<AudioClip>>(new System.Exception("Tracks asset bundle could not be loaded"));
            }
            return Task.FromResult(tracks.Select(x => assetBundle.LoadAsset<AudioClip>(x.assetName)).ToList());
        }
    }
}
