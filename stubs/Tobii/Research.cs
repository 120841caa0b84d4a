// Stands in for the eye tracker SDK's device interface (Tobii.Research): no tracker is found, unless the Unity layer's setting makes a simulated one.
using System;

namespace Tobii.Research
{
    public enum Validity { Invalid, Valid }

    public struct NormalizedPoint3D
    {
        public float X, Y, Z;
        public NormalizedPoint3D(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    public sealed class EyeUserPositionGuide
    {
        public EyeUserPositionGuide(NormalizedPoint3D userPosition, Validity validity) { UserPosition = userPosition; Validity = validity; }
        public NormalizedPoint3D UserPosition { get; }
        public Validity Validity { get; }
    }

    public sealed class UserPositionGuideEventArgs : EventArgs
    {
        public UserPositionGuideEventArgs(EyeUserPositionGuide leftEye, EyeUserPositionGuide rightEye) { LeftEye = leftEye; RightEye = rightEye; }
        public EyeUserPositionGuide LeftEye { get; }
        public EyeUserPositionGuide RightEye { get; }
    }

    public sealed class ConnectionLostEventArgs : EventArgs { }
    public sealed class ConnectionRestoredEventArgs : EventArgs { }

    /// <summary>A connected eye tracker; only the simulated device of the Unity layer is one.</summary>
    public interface IEyeTracker
    {
        event EventHandler<ConnectionLostEventArgs> ConnectionLost;
        event EventHandler<ConnectionRestoredEventArgs> ConnectionRestored;
    }
}
