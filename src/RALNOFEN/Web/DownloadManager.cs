using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RALNOFEN.IO;
using RALNOFEN.Web;

namespace Core.DownloadManager
{
    /// <summary>
    /// What a caller of StartDownloads waits on: the outcome, the error text and the file that
    /// failed, and the progress lines on the way.
    /// </summary>
    public abstract class DownloadManagerConfig
    {
        private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();

        public string DownloadError { get; private set; }

        public Downloadable.IDownloadable DownloadableError { get; private set; }

        public Task<bool> WaitForCompletionAsync() => completion.Task;

        public virtual void ReportProgress(string progress) { }

        internal void Complete(string error, Downloadable.IDownloadable failed)
        {
            DownloadError = error;
            DownloadableError = failed;
            completion.TrySetResult(error == null);
        }
    }

    /// <summary>
    /// Fetches the files of modules and batteries that are not in the cache yet, one after another,
    /// into the cache folder of the data folder.
    /// </summary>
    public class DownloadManager
    {
        private static DownloadManager instance;
        public static DownloadManager Instance => instance ??= new DownloadManager();

        public void StartDownloads(
            IEnumerable<Downloadable.IDownloadable> downloadables,
            IEnumerable<Downloadable.IDownloadable> batteryDownloadables,
            string serverCode,
            DownloadManagerConfig config)
        {
            var all = (downloadables ?? Enumerable.Empty<Downloadable.IDownloadable>())
                .Select(x => (x, (string)null))
                .Concat((batteryDownloadables ?? Enumerable.Empty<Downloadable.IDownloadable>()).Select(x => (x, serverCode)))
                .Where(x => x.Item1 != null && !string.IsNullOrWhiteSpace(x.Item1.DownloadURL))
                .ToList();

            int done = 0;
            foreach (var (downloadable, code) in all)
            {
                done++;
                if (CacheUtility.IsCached(code, downloadable.DownloadURL)) continue;

                config.ReportProgress($"{done}/{all.Count}");
                WebRequestResponseWithHandler response = Rest.Send(HttpMethod.Get, downloadable.DownloadURL, null, null, null);
                if (response.HasError)
                {
                    config.Complete(response.Error, downloadable);
                    return;
                }
                CacheUtility.Store(code, downloadable.DownloadURL, response.Data);
            }
            config.Complete(null, null);
        }

        public static string GetStandardErrorMessage(string error, Downloadable.IDownloadable failed) =>
            failed == null ? $"Download failed: {error}" : $"Download of {failed.DownloadURL} failed: {error}";
    }

    /// <summary>
    /// The download cache: one file per URL, in a folder per server code (the shared folder when
    /// none).
    /// </summary>
    public static class CacheUtility
    {
        private const string CacheDirectory = "Cache";
        private const string SharedFolder = "Shared";

        private static string FolderFor(string serverCode) =>
            Path.Combine(DataManagement.PathForDataDirectory(CacheDirectory), string.IsNullOrEmpty(serverCode) ? SharedFolder : FilePath.SanitizeForFilename(serverCode, '_', SharedFolder));

        public static string PathFor(string serverCode, string url) =>
            Path.Combine(FolderFor(serverCode), FilePath.SanitizeForFilename(url, '_', "download"));

        public static bool IsCached(string serverCode, string url) => File.Exists(PathFor(serverCode, url));

        internal static void Store(string serverCode, string url, byte[] contents)
        {
            Directory.CreateDirectory(FolderFor(serverCode));
            File.WriteAllBytes(PathFor(serverCode, url), contents);
        }

        /// <summary>
        /// Where the file of the URL lies in the cache: the shared folder's copy, else a server
        /// code's; the shared folder's path when none is cached.
        /// </summary>
        public static string FindCached(string url)
        {
            string shared = PathFor(null, url);
            if (File.Exists(shared)) return shared;
            string root = DataManagement.PathForDataDirectory(CacheDirectory);
            return Directory.GetDirectories(root)
                .Select(folder => Path.Combine(folder, Path.GetFileName(shared)))
                .FirstOrDefault(File.Exists) ?? shared;
        }

        public static void DeleteAllCache(string serverCode)
        {
            string folder = FolderFor(serverCode);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}

/// <summary>
/// The user menu's download config: progress goes to the menu's status line.
/// </summary>
public class RALNOFENScienceDownloadManagerConfig : Core.DownloadManager.DownloadManagerConfig
{
    private readonly IProgress<string> progress;

    public RALNOFENScienceDownloadManagerConfig(IProgress<string> progress)
    {
        this.progress = progress;
    }

    public override void ReportProgress(string progress) => this.progress?.Report(progress);
}

/// <summary>
/// The modules list's download config.
/// </summary>
public class ModulesUIDownloadConfig : Core.DownloadManager.DownloadManagerConfig
{
    public bool ExtractContents { get; }

    public ModulesUIDownloadConfig(bool extractContents)
    {
        ExtractContents = extractContents;
    }
}
