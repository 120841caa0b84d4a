// Stand-in for smaller Unity APIs src calls: RenderSettings, GraphicsBuffer, TextGenerator, Unity's exceptions, Input System (Mouse, EnhancedTouch), Networking (UnityWebRequest, local addresses only), TMP ShaderUtilities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; } = Color.gray;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
    }
    public partial class GraphicsBuffer : IDisposable
    {
        [Flags] public enum Target { Vertex = 1, Index = 2, CopySource = 4, CopyDestination = 8, Structured = 16, Raw = 32, Append = 64, Counter = 128, IndirectArguments = 256, Constant = 512 }
        /// <summary>
        /// Empty here, so nothing is released, whereas Unity's Dispose frees the underlying GPU
        /// buffer.
        /// </summary>
        public void Dispose() { }
    }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public partial class Rigidbody2D
    {
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 linearVelocity { get => velocity; set => velocity = value; }
    }
    public partial class Collider2D
    {
        /// <summary>
        /// Tests only whether the two bounding boxes overlap. Unity instead asks the physics system
        /// whether the colliders were in contact at the last simulation step.
        /// </summary>
        public bool IsTouching(Collider2D other) => other != null && isActiveAndEnabled && other.isActiveAndEnabled && bounds.Intersects(other.bounds);
    }
    public sealed partial class Mesh
    {
        public void GetVertices(List<Vector3> v) { v.Clear(); v.AddRange(vertices); }
        public void GetNormals(List<Vector3> n) { n.Clear(); n.AddRange(normals); }
        /// <summary>
        /// The channel argument is ignored, so every channel returns the first UV set, unlike
        /// Unity, which returns the UVs stored in the requested channel.
        /// </summary>
        public void GetUVs(int channel, List<Vector2> u) { u.Clear(); u.AddRange(uv); }
        public void SetNormals(List<Vector3> n) => normals = n.ToArray();
        public void SetNormals(Vector3[] n) => normals = n;
    }
    public partial class Material
    {
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public void SetTextureOffset(string name, Vector2 v) => m_Props[name + "_ST_o"] = v;
        public void SetTextureOffset(int id, Vector2 v) => SetTextureOffset(Shader.PropertyName(id), v);
        public Vector2 GetTextureOffset(string name) => m_Props.TryGetValue(name + "_ST_o", out var v) && v is Vector2 x ? x : Vector2.zero;
        public void SetTextureScale(string name, Vector2 v) => m_Props[name + "_ST_s"] = v;
        public Vector2 GetTextureScale(string name) => m_Props.TryGetValue(name + "_ST_s", out var v) && v is Vector2 x ? x : Vector2.one;
    }
    public partial struct Color
    {
        public Color linear => new Color(Mathf.GammaToLinearSpace(r), Mathf.GammaToLinearSpace(g), Mathf.GammaToLinearSpace(b), a);
        public Color gamma => new Color(Mathf.LinearToGammaSpace(r), Mathf.LinearToGammaSpace(g), Mathf.LinearToGammaSpace(b), a);
    }

    public partial struct TextGenerationSettings
    {
        public Font font; public Color color; public int fontSize; public float lineSpacing; public bool richText; public float scaleFactor;
        public FontStyle fontStyle; public TextAnchor textAnchor; public bool resizeTextForBestFit; public int resizeTextMinSize, resizeTextMaxSize;
        public bool updateBounds; public VerticalWrapMode verticalOverflow; public HorizontalWrapMode horizontalOverflow; public Vector2 generationExtents, pivot; public bool generateOutOfBounds;
    }
    /// <summary>Sizes estimated from character count and font size (no glyph metrics).</summary>
    public sealed partial class TextGenerator
    {
        public int characterCount { get; private set; }
        public int lineCount { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }
        public void Invalidate() { characterCount = 0; lineCount = 0; }
        /// <summary>
        /// Splits only at newlines, with no wrapping and no glyph layout. It reports the settings'
        /// font size as the best-fit size, whereas Unity computes the size it actually used when
        /// best fit is on.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings) { str = str ?? ""; characterCount = str.Length; lineCount = str.Split('\n').Length; fontSizeUsedForBestFit = settings.fontSize; return true; }
        /// <summary>
        /// Estimates width as half the font size per character of the longest line, rather than
        /// Unity's glyph advances. Example: "Hello\nHi" at size 20 with scale 0 (taken as 1) gives
        /// 5 × 20 × 0.5 = 50.
        /// </summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => (str ?? "").Split('\n').Max(l => l.Length) * settings.fontSize * 0.5f / Math.Max(0.0001f, settings.scaleFactor == 0 ? 1 : settings.scaleFactor);
        /// <summary>
        /// Height is the line count × font size × line spacing (at least 1) × 1.15, with no
        /// wrapping. Example: two lines at size 20 with spacing 1 give 46.
        /// </summary>
        public float GetPreferredHeight(string str, TextGenerationSettings settings) => (str ?? "").Split('\n').Length * settings.fontSize * Math.Max(1f, settings.lineSpacing) * 1.15f;
    }

    public partial class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } public UnityException(string message, Exception inner) : base(message, inner) { } }
    public partial class MissingReferenceException : Exception { public MissingReferenceException() { } public MissingReferenceException(string message) : base(message) { } public MissingReferenceException(string message, Exception inner) : base(message, inner) { } }
    public partial class MissingComponentException : Exception { public MissingComponentException() { } public MissingComponentException(string message) : base(message) { } }
    public partial class UnassignedReferenceException : Exception { public UnassignedReferenceException() { } public UnassignedReferenceException(string message) : base(message) { } }
}

namespace UnityEngine.UI
{
    public partial class Text
    {
        TextGenerator m_Cached;
        /// <summary>
        /// Refills the generator on every read. Unity fills it only when the graphic rebuilds.
        /// </summary>
        public TextGenerator cachedTextGenerator { get { if (m_Cached == null) { m_Cached = new TextGenerator(); } m_Cached.Populate(m_Text, GetGenerationSettings(rectTransform.rect.size)); return m_Cached; } }
        /// <summary>
        /// Returns the same generator as cachedTextGenerator, whereas Unity keeps a separate
        /// generator for layout.
        /// </summary>
        public TextGenerator cachedTextGeneratorForLayout => cachedTextGenerator;
        /// <summary>
        /// Fixes scaleFactor at 1 and leaves pivot at zero, whereas Unity takes these from the
        /// canvas and the RectTransform.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, scaleFactor = 1f, fontStyle = fontStyle, textAnchor = alignment,
            resizeTextForBestFit = resizeTextForBestFit, resizeTextMinSize = resizeTextMinSize, resizeTextMaxSize = resizeTextMaxSize, verticalOverflow = verticalOverflow, horizontalOverflow = horizontalOverflow, generationExtents = extents,
        };
    }
}

namespace TMPro
{
    public partial class TMP_Text
    {
        public TextureMappingOptions horizontalMapping { get; set; }
        public TextureMappingOptions verticalMapping { get; set; }
        public float mappingUvLineOffset { get; set; }
    }
    public static partial class ShaderUtilities
    {
        public static int ID_FaceColor = UnityEngine.Shader.PropertyToID("_FaceColor");
        public static int ID_OutlineColor = UnityEngine.Shader.PropertyToID("_OutlineColor");
        public static int ID_OutlineWidth = UnityEngine.Shader.PropertyToID("_OutlineWidth");
        public static int ID_UnderlayColor = UnityEngine.Shader.PropertyToID("_UnderlayColor");
        public static int ID_UnderlayOffsetX = UnityEngine.Shader.PropertyToID("_UnderlayOffsetX");
        public static int ID_UnderlayOffsetY = UnityEngine.Shader.PropertyToID("_UnderlayOffsetY");
        public static int ID_UnderlayDilate = UnityEngine.Shader.PropertyToID("_UnderlayDilate");
        public static int ID_UnderlaySoftness = UnityEngine.Shader.PropertyToID("_UnderlaySoftness");
        public static int ID_FaceDilate = UnityEngine.Shader.PropertyToID("_FaceDilate");
        public static string Keyword_Underlay = "UNDERLAY_ON";
        public static string Keyword_Outline = "OUTLINE_ON";
    }
}

namespace UnityEngine.InputSystem
{
    public enum TouchPhase { None, Began, Moved, Ended, Canceled, Stationary }
    public partial class ButtonControl { readonly Func<bool> m_Pressed, m_Down, m_Up; internal ButtonControl(Func<bool> p, Func<bool> d, Func<bool> u) { m_Pressed = p; m_Down = d; m_Up = u; } public bool isPressed => m_Pressed(); public bool wasPressedThisFrame => m_Down(); public bool wasReleasedThisFrame => m_Up(); }
    public partial class Vector2Control { readonly Func<Vector2> m_Get; internal Vector2Control(Func<Vector2> g) { m_Get = g; } public Vector2 ReadValue() => m_Get(); }
    /// <summary>The mouse, read from UnityEngine.Input's queue.</summary>
    public partial class Mouse
    {
        /// <summary>
        /// Never null here, whereas Unity returns null when no mouse device exists.
        /// </summary>
        public static Mouse current { get; } = new Mouse();
        public ButtonControl leftButton { get; } = new ButtonControl(() => UnityEngine.Input.GetMouseButton(0), () => UnityEngine.Input.GetMouseButtonDown(0), () => UnityEngine.Input.GetMouseButtonUp(0));
        public ButtonControl rightButton { get; } = new ButtonControl(() => UnityEngine.Input.GetMouseButton(1), () => UnityEngine.Input.GetMouseButtonDown(1), () => UnityEngine.Input.GetMouseButtonUp(1));
        public Vector2Control position { get; } = new Vector2Control(() => UnityEngine.Input.mousePosition);
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public static partial class EnhancedTouchSupport
    {
        public static bool enabled { get; private set; }
        public static void Enable() => enabled = true;
        public static void Disable() => enabled = false;
    }
    public partial struct Finger { public int index { get; internal set; } }
    /// <summary>Touches, read from UnityEngine.Input's queue (empty unless enhanced touch support is enabled).</summary>
    public partial struct Touch
    {
        public Finger finger { get; internal set; }
        public int touchId { get; internal set; }
        public Vector2 screenPosition { get; internal set; }
        public Vector2 delta { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public float pressure { get; internal set; }
        public double startTime { get; internal set; }
        public int tapCount { get; internal set; }
        public bool isInProgress => phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
        /// <summary>
        /// Returns an empty list while support is disabled, whereas Unity throws in that case. A
        /// pressure of 0 is reported as 1, and startTime is never set.
        /// </summary>
        public static IReadOnlyList<Touch> activeTouches => !EnhancedTouchSupport.enabled ? new Touch[0] : UnityEngine.Input.touches.Select(t => new Touch
        {
            finger = new Finger { index = t.fingerId }, touchId = t.fingerId, screenPosition = t.position, delta = t.deltaPosition, pressure = t.pressure == 0 ? 1f : t.pressure, tapCount = t.tapCount,
            phase = t.phase == UnityEngine.TouchPhase.Began ? TouchPhase.Began : t.phase == UnityEngine.TouchPhase.Moved ? TouchPhase.Moved : t.phase == UnityEngine.TouchPhase.Stationary ? TouchPhase.Stationary : t.phase == UnityEngine.TouchPhase.Ended ? TouchPhase.Ended : TouchPhase.Canceled,
        }).ToArray();
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public static partial class InputState
    {
        /// <summary>The input clock: simulated unscaled time in seconds.</summary>
        public static double currentTime => Time.unscaledTimeAsDouble;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// A web request that only reaches this machine: HTTP to the address in LocalBaseAddress (or localhost); any other host fails as a connection error.
    /// Sent on SendWebRequest; done on a later frame.
    /// </summary>
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";
        /// <summary>The one server address requests may reach (a setting that points at this machine).</summary>
        public static string LocalBaseAddress = Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL") ?? "http://localhost:8080/";
        /// <summary>
        /// Every request shares this 30-second timeout, and the timeout property is ignored. In
        /// Unity, that property aborts the request after the given number of seconds.
        /// </summary>
        static readonly System.Net.Http.HttpClient s_Client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> m_ResponseHeaders;
        public string url { get; set; }
        public Uri uri { get => new Uri(url); set => url = value?.ToString(); }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Jumps from 0 straight to 1, with no partial progress as Unity reports.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public CertificateHandler certificateHandler { get; set; }
        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Put(string uri, string body) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(body ?? "")));
        public static UnityWebRequest Put(string uri, byte[] body) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
        public static UnityWebRequest Post(string uri, string postData, string contentType) { var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(postData ?? ""))); r.uploadHandler.contentType = contentType; return r; }
        public static UnityWebRequest Post(string uri, WWWForm form) { var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data)); r.uploadHandler.contentType = "application/x-www-form-urlencoded"; return r; }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
        public void SetRequestHeader(string name, string value) => m_RequestHeaders[name] = value;
        public string GetRequestHeader(string name) => m_RequestHeaders.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => m_ResponseHeaders;
        public void Abort() { if (!isDone) Finish(Result.ConnectionError, "Request aborted", 0); }
        /// <summary>
        /// Empty here, so the handlers are not disposed regardless of the dispose flags, unlike
        /// Unity.
        /// </summary>
        public void Dispose() { }

        static bool IsLocal(Uri u)
        {
            if (u.IsFile) return true;
            if (Uri.TryCreate(LocalBaseAddress, UriKind.Absolute, out var b) && string.Equals(b.Host, u.Host, StringComparison.OrdinalIgnoreCase) && b.Port == u.Port) return true;
            return u.IsLoopback;
        }
        void Finish(Result r, string err, long code)
        {
            result = r; error = err; responseCode = code; isDone = true;
        }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> task = null;
            // For malformed, non-local and file URLs, result and isDone are set during this call,
            // and only the operation completes on a later frame. Unity reports completion later in
            // every case.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var u)) Finish(Result.ConnectionError, "Malformed URL", 0);
            else if (!IsLocal(u)) Finish(Result.ConnectionError, "Cannot connect to destination host", 0);
            else if (u.IsFile)
            {
                try { var bytes = System.IO.File.ReadAllBytes(u.LocalPath); downloadHandler?.Receive(bytes); Finish(Result.Success, null, 200); }
                catch (Exception e) { Finish(Result.ConnectionError, e.Message, 0); }
            }
            else
            {
                var msg = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(method), u);
                if (uploadHandler != null) { msg.Content = new System.Net.Http.ByteArrayContent(uploadHandler.data ?? new byte[0]); if (uploadHandler.contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType); }
                foreach (var h in m_RequestHeaders) if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                task = s_Client.SendAsync(msg);
            }
            Engine.RunUntilDone(() =>
            {
                if (task != null)
                {
                    if (!task.IsCompleted) return false;
                    if (task.IsFaulted || task.IsCanceled) Finish(Result.ConnectionError, task.Exception?.InnerException?.Message ?? "Request failed", 0);
                    else
                    {
                        var resp = task.Result;
                        // Repeated header values are joined with ", ", and keys match
                        // case-insensitively.
                        m_ResponseHeaders = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                        downloadHandler?.Receive(resp.Content.ReadAsByteArrayAsync().Result);
                        int code = (int)resp.StatusCode;
                        Finish(code >= 400 ? Result.ProtocolError : Result.Success, code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null, code);
                    }
                }
                op.Complete();
                return true;
            });
            return op;
        }
    }
    public partial class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }
    public partial class CertificateHandler : IDisposable { protected virtual bool ValidateCertificate(byte[] certificateData) => true; public void Dispose() { } }
    public partial class DownloadHandler : IDisposable
    {
        protected byte[] m_Data;
        public byte[] data => m_Data;
        public string text => m_Data == null ? "" : System.Text.Encoding.UTF8.GetString(m_Data);
        public bool isDone { get; private set; }
        public string error => null;
        internal virtual void Receive(byte[] bytes) { m_Data = bytes; isDone = true; }
        public void Dispose() { }
    }
    public partial class DownloadHandlerBuffer : DownloadHandler { public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text; }
    public partial class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path; public DownloadHandlerFile(string path) { m_Path = path; }
        public bool removeFileOnAbort { get; set; }
        /// <summary>
        /// Writes the whole body at once, and removeFileOnAbort is never consulted.
        /// </summary>
        internal override void Receive(byte[] bytes) { base.Receive(bytes); System.IO.File.WriteAllBytes(m_Path, bytes); }
    }
    public partial class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The readable flag is ignored.
        /// </summary>
        public DownloadHandlerTexture() { } public DownloadHandlerTexture(bool readable) { }
        /// <summary>
        /// Builds a new texture on every read, whereas Unity returns the one texture it decoded.
        /// </summary>
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_Data); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }
    public partial class DownloadHandlerAudioClip : DownloadHandler
    {
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        /// <summary>
        /// Always a one-second, one-channel silent clip that ignores the downloaded bytes, whereas
        /// Unity decodes the audio. The constructor's URL and type are discarded.
        /// </summary>
        public AudioClip audioClip => AudioClip.Create("download", 44100, 1, 44100, false);
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
    }
    public partial class UploadHandler : IDisposable { public byte[] data { get; protected set; } public string contentType { get; set; } public void Dispose() { } }
    public partial class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public static partial class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        /// <summary>
        /// nonReadable is ignored.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => GetTexture(uri);
    }
    public static partial class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
    }
}

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();
        public void AddField(string fieldName, string value) => m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public byte[] data => System.Text.Encoding.UTF8.GetBytes(string.Join("&", m_Fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }

    public static partial class Engine
    {
        /// <summary>Checks a condition once a frame (after Update) until it returns true.</summary>
        internal static void RunUntilDone(Func<bool> check)
        {
            Action hook = null;
            hook = () => { bool done; try { done = check(); } catch (Exception e) { Report(e); done = true; } if (done) UpdateHooks.Remove(hook); };
            UpdateHooks.Add(hook);
        }
    }
}
