using TaskPattern;
using EFMat;
using Algorithm;
using TaskCore;

namespace Mot{
    /// <summary>
    /// Settings for the moving-dot task; it also provides the logging meta and timing config that
    /// MotTask reads.
    /// </summary>
    public class MotTaskConfig: ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource{
        public MotDataSource dataSource;
        public MotDataset dataset;
        public string stimulusSetKey;

        public int numberOfDots; // Number of dots in the field - the field is a circle
        public float dotRadius; // radius of the dots in pixels
        public float maxDotSpeed; // maximum speed of the dots in pixels per second
        public float minDotSpeed; // minimum speed of the dots in pixels per second
        public float changeHeadingProbability; // probability of a dot changing its heading per frame
        public float maxTurnSpeed; // maximum turn speed dots in coherent motion in degrees per second
        public float maxHeadingDeviation; // maximum heading deviation of dots in coherent motion in degrees
        public float maxDotCount;
        public float minDotCount;
        public float minDistanceBetweenDots; // minimum distance between dots in pixels
        public float minDistanceFromFixation; // minimum distance from fixation in pixels
        public float circularFieldRadius; // radius of the circular field in pixels
        public float minDistanceFromEdge; // minimum distance from the edge of the screen in pixels

        public double cueingTime;
        public double trackingTime;
        
        
        public MotSizingConfig sizingConfig;

        /// <summary>
        /// Holds a single colour as three channel values; all three default to 0.
        /// </summary>
        public int[] backgroundColors = new int[3]; // list of background colors
        /// <summary>
        /// Holds a single colour as three channel values, each defaulting to 128.
        /// </summary>
        public int[] fieldBackgroundColor = new int[3] {128,128,128}; // list of background colors

        public float dotVelocity;



        // CONTROLLER Params
        public bool enablePractice;
        public bool enableRemedial;
        public TaskOnlyType taskOnlyType;
        public enum TaskOnlyType{
            None,
            Practice,
            PracticeAndRemedial,
            Remedial = PracticeAndRemedial,
            Assessment,
            MAX
        }

        /// <summary>
        /// MotTask stops the run when this reports IsDone.
        /// </summary>
        public Algorithm.AdaptiveDifficultyAlgorithm.IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
      

        // CONFIGURATOR Params 
        public IDifficultyAlgorithmAdditionalTermination difficultyAlgorithmAdditionalTermination;
        public Algorithm.RandomDeviationAlgorithm.IRandomDeviationAlgorithm RandomDeviationAlgorithm{get;set;}

        public EFMatLoggingMeta LoggingMeta{get;set;}

        public int targetsPerBlock;
        public int nonTargetsPerBlock;

        /// <summary>
        /// MotTask casts this to MotTimingConfig for the feedback, stimulus and response views, so
        /// any other type reaches them as null.
        /// </summary>
        public ITaskTimingConfig TimingConfig{get;set;}

        /// <summary>
        /// Both values are passed unchanged into the stimulus view config for each trial.
        /// </summary>
        public bool circleFitsScreenSize;
        public int circleResizePadding;
    }
}
