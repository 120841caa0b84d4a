namespace DorbeDex.Garrerix.Utility {
    /// <summary>The world rectangle the game camera sees (Util.GetCameraField).</summary>
    public class CameraField {
        public float lowerX;
        public float lowerY;
        public float upperX;
        public float upperY;
        public float width;
        public float height;
    }
}
