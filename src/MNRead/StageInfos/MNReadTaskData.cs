using System.IO;
using System.Text;
using Core.DownloadManager;
using Downloadable;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli
{
    /// <summary>
    /// The sentence file of a reading stage, fetched from its URL with the battery's other files.
    /// FilePath is the fetched file; when the URL was never fetched (a battery run on its own) and
    /// a sentence file of the URL's name ships in Resources/MNRead, that file is put in the cache
    /// in its place.
    /// </summary>
    [PropertyChoiceTitle("MNRead Sentence File", "MNReadTaskData")]
    public class MNReadTaskData : DownloadableBase
    {
        public string FilePath
        {
            get
            {
                if (!IsDownloaded && !string.IsNullOrWhiteSpace(URL))
                {
                    var shipped = Resources.Load<TextAsset>("MNRead/" + Path.GetFileNameWithoutExtension(URL));
                    if (shipped != null) CacheUtility.Store(null, URL, Encoding.UTF8.GetBytes(shipped.text));
                }
                return DownloadPath;
            }
        }
    }
}
