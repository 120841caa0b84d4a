using System;
using System.Collections;
using UnityEngine.Networking;

namespace Core.DownloadManager
{
    public static class HttpHeaderUtility
    {
        /// <summary>
        /// ContentLength 0 means the size is unknown. IsRemoteFileChanged skips the size check when
        /// either side is 0.
        /// </summary>
        public class HeaderData
        {
            public string LastModified { get; set; }
            public string ETag { get; set; }
            public long ContentLength { get; set; }

            public System.Collections.Generic.Dictionary<string, string> AllHeaders { get; set; }
        }

        public enum RemoteFileStatus
        {
            Unchanged,
            Changed,
            Unknown // We couldn't compare headers properly
        }

        /// <summary>
        /// Retrieves HTTP headers via a HEAD request (or reads local headers if it's a local file).
        /// Note: This is a coroutine that can be yielded in a MonoBehaviour or within an async pattern.
        /// </summary>
        public static IEnumerator GetRemoteHeaders(string url, Action<HeaderData,UnityWebRequest.Result> onComplete)
        {
            // If local file, no real "headers," but we can approximate them.
            // For a local file, we can treat file existence & length as "headers."
            if (!DownloadUtility.IsUrl(url))
            {
                var localHeaders = DownloadUtility.GetLocalFileHeaders(url);
                
                // A null result from the local lookup is reported as ConnectionError, so the
                // callback gets null headers with a failure result, just like a failed HEAD
                // request.
                onComplete?.Invoke(localHeaders,localHeaders!=null ? UnityWebRequest.Result.Success : UnityWebRequest.Result.ConnectionError);
                yield break;
            }

            using (var request = UnityWebRequest.Head(url))
            {
                // HEAD returns headers only, so no module archive body is downloaded just to check
                // for changes.
                yield return request.SendWebRequest();

                // Only these two results count as failure. Any other result falls through and is
                // passed on with whatever headers were read.
                if (request.result == UnityWebRequest.Result.ConnectionError 
                    || request.result == UnityWebRequest.Result.ProtocolError)
                {
                    UnityEngine.Debug.LogError($"Error retrieving headers from {url}: {request.error}");
                    onComplete?.Invoke(null, request.result);
                }
                else
                {
                    // Extract common headers
                    var headerData = new HeaderData
                    {
                        LastModified = request.GetResponseHeader("Last-Modified"),
                        ETag = request.GetResponseHeader("ETag")
                    };

                    // Content-Length
                    string contentLengthStr = request.GetResponseHeader("Content-Length");
                    // A missing or unparseable value leaves the size at 0, which means "unknown"
                    // when sizes are compared.
                    if (!string.IsNullOrEmpty(contentLengthStr) && long.TryParse(contentLengthStr, out long contentLength))
                    {
                        headerData.ContentLength = contentLength;
                    }
                    else
                    {
                        // If Content-Length is missing (chunked or dynamic content),
                        // default to 0.
                        headerData.ContentLength = 0;
                    }

                    // Store all headers as well.
                    headerData.AllHeaders = request.GetResponseHeaders();

                    onComplete?.Invoke(headerData,request.result);
                }
            }
        }

        /// <summary>
        /// Utility to compare your cached headers with the freshly fetched remote headers.
        /// Returns Changed if they differ, or Unknown if they can't be compared.
        /// </summary>
        public static RemoteFileStatus IsRemoteFileChanged(HeaderData cached, HeaderData remote)
        {
            // The order of the checks decides the outcome. The first field present on both sides
            // settles it, and later fields are never consulted. For example, equal ETags with
            // different sizes return Unchanged.
            if (cached == null || remote == null)
                return RemoteFileStatus.Unknown; // can't compare => force re-download or check further
            
            // Compare ETag first
            if (!string.IsNullOrEmpty(cached.ETag) 
                && !string.IsNullOrEmpty(remote.ETag))
            {
                // The comparison ignores case, but quotes and any weak "W/" prefix are part of the
                // value. "\"ab\"" and "\"AB\"" match, while "\"ab\"" and "ab" count as Changed.
                if (!cached.ETag.Equals(remote.ETag, StringComparison.OrdinalIgnoreCase))
                    return RemoteFileStatus.Changed;
                
                return RemoteFileStatus.Unchanged;
            }
    
            // Compare Last-Modified date if we don't have a good ETag or if it's primarily date-based
            if (!string.IsNullOrEmpty(cached.LastModified) 
                && !string.IsNullOrEmpty(remote.LastModified))
            {
                // Dates are compared as raw strings, not parsed. The same instant written in
                // another format counts as Changed.
                if (!cached.LastModified.Equals(remote.LastModified, StringComparison.OrdinalIgnoreCase))
                    return RemoteFileStatus.Changed;
                
                return RemoteFileStatus.Unchanged;
            }
    
            // Finally, compare Content-Length
            if (cached.ContentLength != 0 && remote.ContentLength != 0)
            {
                if (cached.ContentLength != remote.ContentLength)
                    return RemoteFileStatus.Changed;
                
                return RemoteFileStatus.Unchanged;
            }
    
            // No field was usable on both sides, for example when neither has an ETag or date and
            // one size is 0.
            return RemoteFileStatus.Unknown;
        }
    }
}
