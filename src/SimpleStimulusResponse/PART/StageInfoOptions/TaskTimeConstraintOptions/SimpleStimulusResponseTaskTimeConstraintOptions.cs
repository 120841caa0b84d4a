using RALNOFEN.Parameters;
using UnityEngine;

namespace SimpleStimulusResponse.PART.StageInfoOptions.TaskTimeConstraintOptions
{
    /// <summary>
    /// A time limit on a whole task run. The dataset hands it the run's timer with SetConfig,
    /// starts it with Initialize on the first trial and asks the options whether the run can end.
    /// </summary>
    public interface ISimpleStimulusResponseTaskTimeConstraintOptions : IPropertyGroup
    {
        void SetConfig(SimpleStimulusResponseTaskTimeConstraintOptionsConfig config);
        void Initialize();
    }

    public class SimpleStimulusResponseTaskTimeConstraintOptionsConfig
    {
        public AssessmentTimer assessmentTimer;
    }

    /// <summary>
    /// Base of the time constraints: keeps the config and starts its timer on Initialize. Without
    /// a timer in the config a new one is made.
    /// </summary>
    public abstract class SimpleStimulusResponseTaskTimeConstraintOptionsBase : CommonPropertyGroup, ISimpleStimulusResponseTaskTimeConstraintOptions
    {
        protected SimpleStimulusResponseTaskTimeConstraintOptionsConfig _config;

        protected AssessmentTimer Timer => _config?.assessmentTimer;

        public void SetConfig(SimpleStimulusResponseTaskTimeConstraintOptionsConfig config)
        {
            _config = config;
        }

        public virtual void Initialize()
        {
            if (_config == null)
            {
                _config = new SimpleStimulusResponseTaskTimeConstraintOptionsConfig();
            }

            if (_config.assessmentTimer == null)
            {
                _config.assessmentTimer = new AssessmentTimer();
            }

            _config.assessmentTimer.Start();
        }

        /// <summary>
        /// True once the run may stop for lack of time.
        /// </summary>
        public abstract bool CanEnd();
    }

    /// <summary>
    /// No time limit: the run never ends for time.
    /// </summary>
    [PropertyChoiceTitle("No Time Constraint")]
    public class SimpleStimulusResponseNoTaskTimeConstraint : SimpleStimulusResponseTaskTimeConstraintOptionsBase
    {
        public override bool CanEnd()
        {
            return false;
        }
    }

    /// <summary>
    /// Game time since Start, in seconds. Starting again keeps the first start, so a timer shared
    /// by the blocks of a stage counts from the first of them.
    /// </summary>
    public class AssessmentTimer
    {
        private float _startTime = -1f;

        public bool IsStarted => _startTime >= 0f;

        public void Start()
        {
            if (IsStarted) { return; }
            _startTime = Time.time;
        }
    }
}
