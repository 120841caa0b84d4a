using System.IO;
using System.IO.Compression;
using Core.DownloadManager;
using LightJson;
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Downloadable
{
    /// <summary>
    /// A file a stage or module needs, named by its URL: once fetched it lies in the download
    /// cache at DownloadPath. In a stage's JSON it is a property group with "URL" and
    /// "DisplayName".
    /// </summary>
    [StringFieldDisplay("URL", "URL", "")]
    [StringFieldDisplay("DisplayName", "Display Name", "")]
    public abstract class DownloadableBase : CommonPropertyGroup, IDownloadable
    {
        [DisplayInputField("URL")]
        public string URL { get; set; }

        [DisplayInputField("DisplayName")]
        public string DisplayName { get; set; }

        public string DownloadURL => URL;

        /// <summary>
        /// Where the fetched file lies in the download cache.
        /// </summary>
        public string DownloadPath => CacheUtility.FindCached(URL);

        public bool IsDownloaded => !string.IsNullOrWhiteSpace(URL) && File.Exists(DownloadPath);
    }

    /// <summary>
    /// A zip archive of a module; its contents are unpacked into the Modules folder under the
    /// archive's file name. FolderPath is null until that folder exists.
    /// </summary>
    [PropertyChoiceTitle("Archive", nameof(DownloadableArchive))]
    public class DownloadableArchive : DownloadableBase
    {
        private const string ModulesDirectory = "Modules";

        public string ExtractPath => Path.Combine(
            DataManagement.PathForDataDirectory(ModulesDirectory, false),
            Path.GetFileNameWithoutExtension(URL ?? DisplayName ?? "archive"));

        public string FolderPath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(URL)) return null;
                if (!Directory.Exists(ExtractPath) && IsDownloaded) Extract();
                return Directory.Exists(ExtractPath) ? ExtractPath : null;
            }
        }

        private void Extract()
        {
            try
            {
                ZipFile.ExtractToDirectory(DownloadPath, ExtractPath);
            }
            catch (InvalidDataException e)
            {
                Debug.LogError($"Archive {URL} could not be unpacked: {e.Message}");
            }
        }
    }

    /// <summary>
    /// A JSON file; Text is its contents once downloaded, else null, and ProcessedData the JSON
    /// parsed from it (JSON null until downloaded).
    /// </summary>
    [PropertyChoiceTitle("Json File", nameof(DownloadableJsonFile))]
    public class DownloadableJsonFile : DownloadableBase
    {
        public string Text => IsDownloaded ? File.ReadAllText(DownloadPath) : null;

        public JsonValue ProcessedData => IsDownloaded ? JsonValue.Parse(Text) : JsonValue.Null;
    }

    /// <summary>
    /// A file used as it is (a video), played from DownloadPath.
    /// </summary>
    [PropertyChoiceTitle("Raw File", nameof(DownloadableFileRaw))]
    public class DownloadableFileRaw : DownloadableBase
    {
    }

    /// <summary>
    /// An image; ProcessedData is the texture made from it (null until downloaded).
    /// </summary>
    [PropertyChoiceTitle("Image File", nameof(DownloadableImageFile))]
    public class DownloadableImageFile : DownloadableBase
    {
        private Texture2D processedData;

        public Texture2D ProcessedData
        {
            get
            {
                if (processedData == null && IsDownloaded)
                {
                    processedData = new Texture2D(2, 2);
                    processedData.LoadImage(File.ReadAllBytes(DownloadPath));
                }
                return processedData;
            }
        }
    }

    /// <summary>
    /// An asset bundle: LoadBundle opens the downloaded file, LoadAsset finds an asset in it by
    /// name, ReleaseBundle closes it again.
    /// </summary>
    [PropertyChoiceTitle("Asset Bundle", nameof(DownloadableAssetBundle))]
    public class DownloadableAssetBundle : DownloadableBase
    {
        private AssetBundle bundle;

        public bool LoadBundle()
        {
            if (bundle == null && IsDownloaded) bundle = AssetBundle.LoadFromFile(DownloadPath);
            return bundle != null;
        }

        public T LoadAsset<T>(string name) where T : Object => bundle == null ? null : bundle.LoadAsset<T>(name);

        public void ReleaseBundle(bool unloadAllLoadedObjects)
        {
            if (bundle == null) return;
            bundle.Unload(unloadAllLoadedObjects);
            bundle = null;
        }
    }
}
