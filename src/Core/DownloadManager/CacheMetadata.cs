namespace Core.DownloadManager
{
    /// <summary>
    /// The header record kept for a downloaded file: the headers it was fetched with and the URL
    /// they came from, compared with fresh headers to tell whether the file changed.
    /// </summary>
    public class CacheMetadata : HttpHeaderUtility.HeaderData
    {
        public string SourceUrl { get; set; }
    }
}
