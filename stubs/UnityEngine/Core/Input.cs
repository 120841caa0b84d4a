// Stand-in for UnityEngine.Input, KeyCode and Touch: input comes from a queue that the start and the tests fill; a press is down for one frame, then up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public TouchType type { get; set; }
    }

    public enum IMECompositionMode { Auto, On, Off }

    public static partial class Input
    {
        enum Kind { Key, Text, Click, Mouse }
        class Ev { public Kind kind; public KeyCode key; public string text; public GameObject target; public Vector2 pos; public int button; }

        static readonly Queue<Ev> s_Queue = new Queue<Ev>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static Ev s_Current;
        static GameObject s_PendingClick;

        /// <summary>Queues a key press: down for one frame, then up.</summary>
        public static void QueueKey(KeyCode key) => s_Queue.Enqueue(new Ev { kind = Kind.Key, key = key });
        /// <summary>Queues typed text: inputString for one frame, and typed into the selected input field.</summary>
        public static void QueueText(string text) => s_Queue.Enqueue(new Ev { kind = Kind.Text, text = text ?? "" });
        /// <summary>Queues a click (mouse 0 and a touch) on a GameObject: its Button's onClick, else its pointer handlers.</summary>
        public static void QueueClick(GameObject target) => s_Queue.Enqueue(new Ev { kind = Kind.Click, target = target });
        /// <summary>Queues a mouse click at a screen position (no UI target).</summary>
        public static void QueueMouseClick(Vector2 position, int button = 0) => s_Queue.Enqueue(new Ev { kind = Kind.Mouse, pos = position, button = button });
        public static int QueuedCount => s_Queue.Count;
        /// <summary>Whether the last queued click on a GameObject reached a Button or a pointer handler.</summary>
        public static bool LastClickHandled { get; private set; }

        internal static void Reset()
        {
            s_Queue.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Touches.Clear(); s_Current = null; s_PendingClick = null;
            inputString = ""; mousePosition = Vector3.zero; LastClickHandled = false;
        }

        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear(); inputString = ""; s_Touches.Clear(); s_PendingClick = null;
            foreach (var k in s_Held) s_Up.Add(k);
            if (s_Current != null && (s_Current.kind == Kind.Click || s_Current.kind == Kind.Mouse))
                s_Touches.Add(new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Ended, tapCount = 1 });
            s_Held.Clear();
            s_Current = null;
            if (s_Queue.Count == 0) return;
            var e = s_Current = s_Queue.Dequeue();
            switch (e.kind)
            {
                case Kind.Key: Press(e.key); break;
                case Kind.Text: inputString = e.text; break;
                case Kind.Click:
                case Kind.Mouse:
                    mousePosition = e.kind == Kind.Click ? ScreenCenterOf(e.target) : (Vector3)e.pos;
                    Press(e.kind == Kind.Click ? KeyCode.Mouse0 : KeyCode.Mouse0 + e.button);
                    s_Touches.Add(new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Began, tapCount = 1 });
                    if (e.kind == Kind.Click) s_PendingClick = e.target;
                    break;
            }
        }
        static void Press(KeyCode k) { s_Down.Add(k); s_Held.Add(k); }
        static Vector3 ScreenCenterOf(GameObject go)
        {
            if (!Object.Alive(go)) return Vector3.zero;
            var rt = go.transform as RectTransform; if (rt == null) return go.transform.position;
            var c = new Vector3[4]; rt.GetWorldCorners(c);
            // On a world-space canvas the point is where its camera shows it.
            var canvas = go.GetComponentInParent<Canvas>()?.rootCanvas;
            var cam = canvas != null && canvas.renderMode == RenderMode.WorldSpace ? (canvas.worldCamera ?? Camera.main) : null;
            return cam != null ? cam.WorldToScreenPoint((c[0] + c[2]) * 0.5f) : (c[0] + c[2]) * 0.5f;
        }

        /// <summary>Before Update: the queued click reaches the UI and a collider's OnMouse handlers; typed text and Return reach the selected input field.</summary>
        internal static void DeliverUiEvents()
        {
            var clicked = s_PendingClick;
            if (s_PendingClick != null) { LastClickHandled = EventSystems.ExecuteEvents.Click(s_PendingClick); s_PendingClick = null; }
            Physics2D.SendMouseEvents(clicked);
            var sel = EventSystems.EventSystem.current != null ? EventSystems.EventSystem.current.currentSelectedGameObject : null;
            if (sel == null || !sel.activeInHierarchy) return;
            foreach (var t in sel.GetComponents<ITextInputTarget>())
            {
                if (inputString.Length > 0) t.TypeText(inputString);
                if (s_Down.Contains(KeyCode.Return) || s_Down.Contains(KeyCode.KeypadEnter)) t.Submit();
                if (s_Down.Contains(KeyCode.Backspace)) t.TypeText("\b");
            }
        }

        public static string inputString { get; private set; } = "";
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always zero in this stub, while Unity reports how far the scroll wheel moved this frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        /// <summary>
        /// Always true here, while Unity reports whether a mouse device is present.
        /// </summary>
        public static bool mousePresent => true;
        public static bool touchSupported { get; set; } = true;
        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; } = true;
        /// <summary>
        /// No IME is ever active in this stub: imeIsSelected is always false and compositionString
        /// always empty, unlike Unity, which reports the system input method's state.
        /// </summary>
        public static bool imeIsSelected => false;
        public static string compositionString => "";
        public static IMECompositionMode imeCompositionMode { get; set; }
        /// <summary>
        /// Always zero here, while Unity reports the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration => Vector3.zero;
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0 || inputString.Length > 0;
        public static bool GetMouseButton(int button) => s_Held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => s_Up.Contains(KeyCode.Mouse0 + button);
        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();
        public static Touch GetTouch(int index) => s_Touches[index];
        /// <summary>
        /// Gives the raw value with no smoothing, whereas Unity's GetAxis eases toward the target
        /// by the axis's sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                // Only Horizontal and Vertical are known, read from the held arrow or WASD keys.
                // Any other name, Unity's default mouse axes included, gives 0 here, while Unity
                // reads its Input Manager and throws ArgumentException for an axis not set up
                // there.
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
                default: return 0;
            }
        }
        static KeyCode[] ButtonKeys(string name)
        {
            switch (name)
            {
                // Button names map to fixed keys here instead of the Input Manager's entries. An
                // unknown name gives an empty array and so false, where Unity throws
                // ArgumentException.
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Jump": return new[] { KeyCode.Space };
                default: return new KeyCode[0];
            }
        }
        public static bool GetButton(string name) => ButtonKeys(name).Any(GetKey);
        public static bool GetButtonDown(string name) => ButtonKeys(name).Any(GetKeyDown);
        public static bool GetButtonUp(string name) => ButtonKeys(name).Any(GetKeyUp);
        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space; case "return": case "enter": return KeyCode.Return; case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
                case "backspace": return KeyCode.Backspace; case "tab": return KeyCode.Tab;
            }
            if (name.Length == 1) { char c = char.ToLowerInvariant(name[0]); if (c >= 'a' && c <= 'z' || c >= '0' && c <= '9') return (KeyCode)c; }
            // A name not matched here gives KeyCode.None, so the string overloads return false,
            // whereas Unity throws ArgumentException for a key name it does not know.
            return Enum.TryParse<KeyCode>(name, true, out var k) ? k : KeyCode.None;
        }
    }

    /// <summary>Input fields that receive the queued typed text while selected.</summary>
    internal interface ITextInputTarget
    {
        void TypeText(string text);
        void Submit();
    }

    /// <summary>Typing into an input field (uGUI's and TextMeshPro's alike): backspace, validation, content type and character limit.</summary>
    internal static class TextTyping
    {
        internal static string Type(string text, string typed, UI.InputField.ContentType contentType, bool multiLine, int characterLimit, Func<string, int, char, char> validate)
        {
            var t = text;
            foreach (var c0 in typed)
            {
                if (c0 == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); continue; }
                var c = validate != null ? validate(t, t.Length, c0) : c0;
                if (c == '\0' || !Accept(c, text, contentType, multiLine)) continue;
                if (characterLimit > 0 && t.Length >= characterLimit) break;
                t += c;
            }
            return t;
        }
        static bool Accept(char c, string text, UI.InputField.ContentType contentType, bool multiLine)
        {
            switch (contentType)
            {
                case UI.InputField.ContentType.IntegerNumber: case UI.InputField.ContentType.Pin: return char.IsDigit(c) || (c == '-' && text.Length == 0);
                case UI.InputField.ContentType.DecimalNumber: return char.IsDigit(c) || c == '.' || c == ',' || (c == '-' && text.Length == 0);
                case UI.InputField.ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
                default: return c != '\n' || multiLine;
            }
        }
    }
}
