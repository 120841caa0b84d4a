using UnityEngine.Networking;

namespace RALNOFEN.Web
{
    /// <summary>
    /// The outcome of a web request: its HTTP status, the error when it failed, and the result
    /// in UnityWebRequest's terms (no status: the connection failed; an error status: a protocol
    /// error).
    /// </summary>
    public class WebRequestResponse
    {
        public long StatusCode { get; set; }
        public string Error { get; set; }

        public UnityWebRequest.Result Result =>
            StatusCode == 0 ? UnityWebRequest.Result.ConnectionError :
            Error != null ? UnityWebRequest.Result.ProtocolError :
            UnityWebRequest.Result.Success;
    }
}
