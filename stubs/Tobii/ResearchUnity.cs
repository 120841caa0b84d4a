// Stands in for the eye tracker SDK's Unity layer (Tobii.Research.Unity): the scene's tracker reports no device, or, under the setting EYE_TRACKER_SIMULATED=1, a simulated one that gives a gaze sample each frame.
using System;
using Tobii.Research;
using UnityEngine;

namespace Tobii.Research.Unity
{
    public interface IGazeDataEye
    {
        Vector3 GazeOriginInTrackBoxCoordinates { get; }
        Vector3 GazeOriginInUserCoordinates { get; }
        Vector3 GazePointInUserCoordinates { get; }
        Vector2 GazePointOnDisplayArea { get; }
        Ray GazeRayScreen { get; }
        float PupilDiameter { get; }
        bool GazeOriginValid { get; }
        bool GazePointValid { get; }
        bool PupilDiameterValid { get; }
    }

    public interface IGazeData
    {
        IGazeDataEye Left { get; }
        IGazeDataEye Right { get; }
        Ray CombinedGazeRayScreen { get; }
    }

    public interface IUserPositionGuideData
    {
        Vector3 LeftEye { get; }
        Vector3 RightEye { get; }
        bool LeftEyeValid { get; }
        bool RightEyeValid { get; }
    }

    public static class PointExtensions
    {
        public static Vector3 ToVector3(this NormalizedPoint3D point) => new Vector3(point.X, point.Y, point.Z);
    }

    /// <summary>
    /// The scene's eye tracker. No device is connected, so there is no interface and no gaze
    /// data; under the setting (the environment variable EYE_TRACKER_SIMULATED=1) a simulated
    /// device is found, and each frame brings a new sample of both eyes looking at a point that
    /// moves slowly over the display.
    /// </summary>
    public class EyeTracker : MonoBehaviour
    {
        public const string SimulatedDeviceSetting = "EYE_TRACKER_SIMULATED";

        public static bool SimulatedDevice => Environment.GetEnvironmentVariable(SimulatedDeviceSetting) == "1";

        public static EyeTracker Instance { get; private set; }
        public IEyeTracker EyeTrackerInterface { get; private set; }
        public bool Connected => EyeTrackerInterface != null;
        public IGazeData LatestGazeData { get; private set; }
        public IGazeData LatestProcessedGazeData => LatestGazeData;

        protected virtual void Awake()
        {
            Instance = this;
            if (SimulatedDevice) EyeTrackerInterface = new SimulatedEyeTracker();
        }

        protected virtual void Update()
        {
            if (EyeTrackerInterface == null) return;
            LatestGazeData = SimulatedGazeData.At(Time.time);
        }

        private sealed class SimulatedEyeTracker : IEyeTracker
        {
            public event EventHandler<ConnectionLostEventArgs> ConnectionLost;
            public event EventHandler<ConnectionRestoredEventArgs> ConnectionRestored;
        }

        /// <summary>
        /// Eyes 60 mm apart, 600 mm in front of a display 500 mm by 300 mm (user coordinates in
        /// mm, origin at the display's centre); the gaze point on the display area runs from
        /// (0,0) at the top left to (1,1) at the bottom right. The track box is 400 mm wide,
        /// 300 mm high and 450 to 750 mm in front of the display; its coordinates run from (0,0,0)
        /// at its top right front corner, as the user sees it, to (1,1,1) at its bottom left back one.
        /// </summary>
        private sealed class SimulatedGazeData : IGazeData
        {
            public IGazeDataEye Left { get; private set; }
            public IGazeDataEye Right { get; private set; }
            public Ray CombinedGazeRayScreen { get; private set; }

            public static SimulatedGazeData At(float time)
            {
                var point = new Vector2(0.5f + 0.3f * Mathf.Cos(time), 0.5f + 0.2f * Mathf.Sin(2f * time));
                var left = new Eye(new Vector3(-30f, 0f, 600f), point);
                var right = new Eye(new Vector3(30f, 0f, 600f), point);
                return new SimulatedGazeData { Left = left, Right = right, CombinedGazeRayScreen = left.GazeRayScreen };
            }
        }

        private sealed class Eye : IGazeDataEye
        {
            public Eye(Vector3 origin, Vector2 point)
            {
                GazeOriginInUserCoordinates = origin;
                GazeOriginInTrackBoxCoordinates = new Vector3((200f - origin.x) / 400f, (150f - origin.y) / 300f, (origin.z - 450f) / 300f);
                GazePointOnDisplayArea = point;
                GazePointInUserCoordinates = new Vector3((point.x - 0.5f) * 500f, (0.5f - point.y) * 300f, 0f);
                GazeRayScreen = new Ray(new Vector3(point.x * Screen.width, (1f - point.y) * Screen.height, 0f), Vector3.forward);
            }

            public Vector3 GazeOriginInTrackBoxCoordinates { get; }
            public Vector3 GazeOriginInUserCoordinates { get; }
            public Vector3 GazePointInUserCoordinates { get; }
            public Vector2 GazePointOnDisplayArea { get; }
            public Ray GazeRayScreen { get; }
            public float PupilDiameter => 3f;
            public bool GazeOriginValid => true;
            public bool GazePointValid => true;
            public bool PupilDiameterValid => true;
        }
    }

    public class Calibration : MonoBehaviour
    {
        public static Calibration Instance { get; private set; }
        protected virtual void Awake() { Instance = this; }
    }

    public class ScreenBasedSaveData : MonoBehaviour
    {
        public static ScreenBasedSaveData Instance { get; private set; }
        protected virtual void Awake() { Instance = this; }
    }

    public class TrackBoxGuide : MonoBehaviour
    {
        public static TrackBoxGuide Instance { get; private set; }
        protected virtual void Awake() { Instance = this; }
    }
}
