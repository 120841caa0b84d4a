/*
 * Direction-mode variant of the response element that keeps its particle system playing while
 * enabled and shows success or failure with a line animation, infusing or zapping a target
 * transform. Feedback is skipped while the object is inactive.
 */
using DirectionTask.Input;
using TaskPattern;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;

namespace GamifiedRunnerTask
{
    public class GamifiedRunnerTaskResponseElementsDirection : GamifiedRunnerTaskResponseElements, ITaskViewElements
    {
        [field: SerializeField]
        public DirectionMode DirectionMode { get; private set; } = DirectionMode.UpDown;
        [SerializeField] private ParticleSystem _particles;

        [SerializeField] private LightningRemake _lineAnim;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Particles follow the component's enabled state, so hiding the obstacle also stops them.
        /// </summary>
        private void OnEnable()
        {
            _particles.Play();
        }

        private void OnDisable()
        {
            _particles.Stop();
        }
        
        

        public override void SuccessFeedbackVisual(bool success)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            // The target is the LevelManager's first current playable character; with none,
            // nothing is shown.
            if (MoreMountains.Tools.MMSingleton<MoreMountains.InfiniteRunnerEngine.LevelManager>.Instance.CurrentPlayableCharacters.Count>0)
            {
                ListenRunner playableChar = (ListenRunner) MoreMountains.Tools.MMSingleton<MoreMountains.InfiniteRunnerEngine.LevelManager>.Instance.CurrentPlayableCharacters[0];

                if (success)
                {
                    _lineAnim.InfuseWith(playableChar.transform);
                }
                else
                {
                    _lineAnim.Zap(playableChar.transform);
                }
            }

        }

        /// <summary>
        /// Same feedback, aimed at a caller-supplied target instead of the level's character.
        /// </summary>
        public void SuccessFeedbackVisual(bool success, Transform target)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            if (success)
            {
                _lineAnim.InfuseWith(target);
            }
            else
            {
                _lineAnim.Zap(target);
            }

        }

        /// <summary>
        /// Clears the line animation, as the base ResetPosition also does for any child
        /// LightningRemake.
        /// </summary>
        public void ResetVisual()
        {
            _lineAnim.Reset();
        }
    }
}
