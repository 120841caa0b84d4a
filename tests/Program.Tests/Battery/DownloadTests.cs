using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core.DownloadManager;
using Downloadable;
using RALNOFEN.Web;
using UnityEngine;
using Xunit;

namespace Program.Tests.Battery
{
    /// <summary>
    /// A module's archive fetched by the DownloadManager is cached as it came and unpacked into
    /// the module's folder, which stays null until then.
    /// </summary>
    [Collection("Unity frame loop")]
    public class DownloadTests : IDisposable
    {
        private readonly string dataDirectory = Path.Combine(Path.GetTempPath(), "download-tests-" + Guid.NewGuid().ToString("N"));
        private readonly HttpMessageHandler previousHandler = Rest.MessageHandler;

        public DownloadTests()
        {
            Application.persistentDataPath = dataDirectory;
        }

        public void Dispose()
        {
            Rest.MessageHandler = previousHandler;
            try { Directory.Delete(dataDirectory, true); } catch (IOException) { }
        }

        private class ZipServer : HttpMessageHandler
        {
            public byte[] Zip;

            protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken) =>
                new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(Zip) };

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(Send(request, cancellationToken));
        }

        [Fact]
        public void DownloadedArchiveIsUnpackedIntoTheModuleFolder()
        {
            var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(zip.CreateEntry("Words/one.txt").Open()))
            {
                writer.Write("one");
            }
            Rest.MessageHandler = new ZipServer { Zip = stream.ToArray() };
            var archive = new DownloadableArchive { URL = "http://localhost/Modules/Words.zip", DisplayName = "Words" };
            Assert.Null(archive.FolderPath);

            var config = new ModulesUIDownloadConfig(true);
            DownloadManager.Instance.StartDownloads(new IDownloadable[] { archive }, null, null, config);

            Assert.True(config.WaitForCompletionAsync().Result);
            Assert.Equal("one", File.ReadAllText(Path.Combine(archive.FolderPath, "Words", "one.txt")));
        }
    }
}
