using System;
using System.IO;

namespace Core.DownloadManager
{
    public static class DownloadUtility
    {
        /// <summary>
        /// True for an http(s) or ftp address; anything else (a path, a file:// address) is local.
        /// </summary>
        public static bool IsUrl(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            return Uri.TryCreate(path, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp);
        }

        /// <summary>
        /// A local file's stand-in for headers: its write time as Last-Modified and its size as
        /// Content-Length. Null when the file doesn't exist.
        /// </summary>
        public static HttpHeaderUtility.HeaderData GetLocalFileHeaders(string path)
        {
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                path = new Uri(path).LocalPath;

            if (!File.Exists(path))
                return null;

            FileInfo info = new FileInfo(path);
            return new HttpHeaderUtility.HeaderData
            {
                LastModified = info.LastWriteTimeUtc.ToString("r"),
                ContentLength = info.Length
            };
        }
    }
}
