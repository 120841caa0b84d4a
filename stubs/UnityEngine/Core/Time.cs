// Stand-in for UnityEngine.Time: simulated time, advanced by the frame loop (UnityEngine.Engine) by a fixed step a frame.
namespace UnityEngine
{
    public static partial class Time
    {
        internal static double s_Time, s_Unscaled, s_LevelLoad, s_Fixed;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        public static float time => (float)s_Time;
        public static double timeAsDouble => s_Time;
        /// <summary>In FixedUpdate (a fixed step) the fixed step, as in Unity.</summary>
        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : s_Delta;
        public static float smoothDeltaTime => s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static double unscaledTimeAsDouble => s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static double realtimeSinceStartupAsDouble => s_Unscaled;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoad);
        public static double timeSinceLevelLoadAsDouble => s_Time - s_LevelLoad;
        public static float fixedTime => (float)s_Fixed;
        public static float fixedUnscaledTime => (float)s_Fixed;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_Frame;
        public static bool inFixedTimeStep { get; internal set; }
        internal static void Reset() { s_Time = s_Unscaled = s_LevelLoad = s_Fixed = 0; s_Delta = s_UnscaledDelta = 0; s_Frame = 0; timeScale = 1f; }
    }
}
