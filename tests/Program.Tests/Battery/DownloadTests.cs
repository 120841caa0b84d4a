using System.IO;
using System.IO.Compression;
using Core.DownloadManager;
using Downloadable;
using Start;
using Xunit;

namespace Program.Tests.Battery
{
    /// <summary>
    /// A module's archive fetched by the DownloadManager from the start's stand-in server, as the
    /// modules list fetches it: cached as it came and unpacked into the module's folder, which
    /// stays null until then; one the server lacks fails and leaves no folder.
    /// </summary>
    [Collection("Unity frame loop")]
    public class DownloadTests
    {
        [Fact]
        public void ServedArchiveIsUnpackedIntoTheModuleFolderAndAMissingOneFails()
        {
            string root = Frames.Reset();
            string modules = Path.Combine(root, "server", "Files", "Modules");
            Directory.CreateDirectory(modules);
            using (ZipArchive zip = ZipFile.Open(Path.Combine(modules, "Words.zip"), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Words/one.txt").Open()))
            {
                writer.Write("one");
            }
            StartScene.Build(Path.Combine(root, "data"), Path.Combine(root, "server")).Settle();

            var archive = new DownloadableArchive { URL = "http://localhost:8765/files/Modules/Words.zip", DisplayName = "Words" };
            var missing = new DownloadableArchive { URL = "http://localhost:8765/files/Modules/None.zip", DisplayName = "None" };
            Assert.Null(archive.FolderPath);

            var config = new ModulesUIDownloadConfig(true);
            DownloadManager.Instance.StartDownloads(new IDownloadable[] { archive }, null, "", config);
            Assert.True(config.WaitForCompletionAsync().Result);
            Assert.Equal("one", File.ReadAllText(Path.Combine(archive.FolderPath, "Words", "one.txt")));

            config = new ModulesUIDownloadConfig(true);
            DownloadManager.Instance.StartDownloads(new IDownloadable[] { missing }, null, "", config);
            Assert.False(config.WaitForCompletionAsync().Result);
            Assert.Contains("None.zip", config.DownloadError);
            Assert.Null(missing.FolderPath);
        }
    }
}
