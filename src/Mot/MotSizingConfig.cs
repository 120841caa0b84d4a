namespace Mot{
    /// <summary>
    /// MotSizer reads the physical sizes and viewing distance from this config to convert visual
    /// angles to pixels.
    /// </summary>
    public class MotSizingConfig{
        public float circularFieldRadius; //  in pixels
        public float dotRadius; // in pixels
        

        public float viewingDistance; // cm
        /// <summary>
        /// MotSizer multiplies the diagonal of the physical width and height by 2.54 before
        /// treating it as centimetres.
        /// </summary>
        public float physicalWidth; // in
        public float physicalHeight; // in

        public int[] circularFieldColor = new int[3] {128,128,128}; 
        public int[] backgroundColor = new int[3]; // list of background colors


        public float fixationDistance;
        public float dotsDistance;


        public bool circleFitsScreenSize;
        public float circleResizePadding;
    }
}
