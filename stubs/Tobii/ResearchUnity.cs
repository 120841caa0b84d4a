// Stands in for the eye tracker SDK's Unity layer (Tobii.Research.Unity): the scene's tracker reports no device.
using Tobii.Research;
using UnityEngine;

namespace Tobii.Research.Unity
{
    public interface IGazeDataEye
    {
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

    /// <summary>The scene's eye tracker. No device is connected, so there is no interface and no gaze data.</summary>
    public class EyeTracker : MonoBehaviour
    {
        public static EyeTracker Instance { get; private set; }
        public IEyeTracker EyeTrackerInterface => null;
        public bool Connected => EyeTrackerInterface != null;
        public IGazeData LatestGazeData => null;
        public IGazeData LatestProcessedGazeData => null;
        protected virtual void Awake() { Instance = this; }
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
