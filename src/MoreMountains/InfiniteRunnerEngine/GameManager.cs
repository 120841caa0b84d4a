using System.Collections;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>
    /// A class used to manage the game's overall state, I.E whether the game is paused or not, as well as points 
    /// and lives
    /// When the application quits, it triggers a save event
    /// </summary>
    public class GameManager : MMSingleton<GameManager>
    {

        /// possible game states
        public enum GameStatus
        {
            BeforeGameStart,
            GameInProgress,
            Paused,
            GameOver,
            LifeLost,
            GoalReached
        }

        /// the current life count
        public int CurrentLives { get; private set; }

        /// the total amount of lives
        [field: SerializeField] 
        public int TotalLives { get; private set; } = 3;

        /// the score
        public float Points { get; private set; }

        /// the game status
        public GameStatus Status { get; private set; }

        /// the current game speed's multiplier
		[UnityEngine.Serialization.FormerlySerializedAsAttribute("TimeScale")]
        [SerializeField]
        private float timeScale = 1f;

        private float _savedTimeScale;
        private float _pointsPerSecond;
        private Coroutine _autoIncrementCoroutine;

        /// <summary>
        /// Events fired by this class when its state changes
        /// </summary>
        public delegate void GameManagerInspectorRedraw();
        /// <summary>
        /// Raised on every SetStatus call. Having no subscribers is fine.
        /// </summary>
        public event GameManagerInspectorRedraw gameManagerInspectorNeedRedraw;

        /// <summary>
        /// Status restored by UnPause. If UnPause runs before any Pause, this still holds its
        /// default, BeforeGameStart.
        /// </summary>
        private GameStatus _statusBeforePause;

        /// <summary>
        /// On Start, we initialize our time scale
        /// </summary>
        protected virtual void Start()
        {
            Application.targetFrameRate = 300;
            CurrentLives = TotalLives;
            // Seeds the saved scale, so a ResetTimeScale before any pause restores the inspector
            // speed.
            _savedTimeScale = timeScale;
            Time.timeScale = timeScale;
            
            // GUIManager may be absent, for example in menu scenes, so every GUI call here is
            // guarded.
            if (MMSingleton<GUIManager>.Instance != null)
            {
                MMSingleton<GUIManager>.Instance.Initialize();
            }
        }

        /// <summary>
        /// Sets the amount of points gained per second
        /// </summary>
        public virtual void SetPointsPerSecond(float newPointsPerSecond)
        {
            _pointsPerSecond = newPointsPerSecond;
        }
        
        /// <summary>
        /// Sets the game status to the one specified in the parameters
        /// </summary>
        /// <param name="newStatus">The new game status</param>
        public virtual void SetStatus(GameStatus newStatus)
        {
            Status = newStatus;
            // we trigger the corresponding event
            gameManagerInspectorNeedRedraw?.Invoke();
        }

        /// <summary>
        /// Resets all game values to make it ready for a new game
        /// </summary>
        public virtual void Reset()
        {
            Points = 0;
            // Only the serialized field is reset here. Time.timeScale keeps its current value.
            timeScale = 1f;
            MMSingleton<GameManager>.Instance.SetStatus(GameStatus.GameInProgress);
            MMEventManager.TriggerEvent(new MMGameEvent("GameStart"));
            MMSingleton<GUIManager>.Instance.RefreshPoints();
        }

        /// <summary>
        /// Whether or not to increment the score automatically based on given speed
        /// </summary>
        /// <param name="status">The status.</param>
        public virtual void AutoIncrementScore(bool status)
        {
            // Only the latest coroutine handle is kept. Enabling twice leaves the first coroutine
            // running with no handle to stop it.
            if (status)
                _autoIncrementCoroutine = StartCoroutine(IncrementScore());
            else
                StopCoroutine(_autoIncrementCoroutine);
        }

        /// <summary>
        /// An ongoing coroutine that computes the new score every frame.
        /// </summary>
        /// <returns>The score.</returns>
        protected virtual IEnumerator IncrementScore()
        {
            while (true)
            {
                // if the game is ongoing and we have a PointsPerSecond set, we increment our score
                if ((MMSingleton<GameManager>.Instance.Status == GameStatus.GameInProgress) && (_pointsPerSecond != 0f))
                {
                    // Each tick adds a hundredth of the per-second rate. For example, 50 points
                    // per second adds 0.5 per tick.
                    AddPoints(_pointsPerSecond / 100);
                }   

                // WaitForSeconds counts scaled time, so no ticks occur while Time.timeScale is 0.
                yield return new WaitForSeconds(0.01f);
            }
        }

        /// <summary>
        /// Use this method to add (or remove) points to the current score
        /// </summary>
        /// <param name="pointsToAdd">Points to add.</param>
        public virtual void AddPoints(float pointsToAdd)
        {
            // A negative value removes points. The score has no lower bound.
            Points += pointsToAdd;

            if (MMSingleton<GUIManager>.Instance != null)
            {
                MMSingleton<GUIManager>.Instance.RefreshPoints();   
            }
        }
        
        /// <summary>
        /// Use this method to set the current score
        /// </summary>
        /// <param name="points">The new score.</param>
        public virtual void SetPoints(float points)
        {
            Points = points;

            if (MMSingleton<GUIManager>.Instance != null)
            {
                MMSingleton<GUIManager>.Instance.RefreshPoints();   
            }
        }

        /// <summary>
        /// Use this method to store the total amount of lives for this level.
        /// </summary>
        /// <param name="lives">Lives.</param>
        public virtual void SetLives(int lives) 
        {
            TotalLives = lives;
            // Setting the total also refills current lives to that total.
            CurrentLives = TotalLives;
            
            if (MMSingleton<GUIManager>.Instance != null)
            {
                MMSingleton<GUIManager>.Instance.InitializeLives();
            }
        }

        /// <summary>
        /// Loses the lives in parameters.
        /// </summary>
        /// <param name="lives">Lives.</param>
        public virtual void LoseLives(int lives)
        {            
            // Lives are not clamped, so CurrentLives can drop below zero.
            CurrentLives -= lives;
            
            if (MMSingleton<GUIManager>.Instance != null)
            {
                MMSingleton<GUIManager>.Instance.InitializeLives();
            }
        }

        /// <summary>
        /// Sets the game's speed.
        /// </summary>
        /// <param name="newTimeScale">New time scale.</param>
        protected virtual void SetTimeScale(float newTimeScale)
        {
            // The speed in effect before the change is saved, so ResetTimeScale returns to it. For
            // example, pausing at 1.5 saves 1.5 and sets 0.
            _savedTimeScale = Time.timeScale;
            Time.timeScale = newTimeScale;
        }

        /// <summary>
        /// Resets the game's speed to the one it was before.
        /// </summary>
        protected virtual void ResetTimeScale()
        {
            Time.timeScale = _savedTimeScale;
        }

        /// <summary>
        /// Pauses the game
        /// </summary>
        public virtual void Pause()
        {
            // if the game is not paused, we pause it
            if (Time.timeScale>0.0f)
            {
                // The time scale must be zeroed before the status is read and changed. A zero
                // scale is also what makes the next Pause call resume.
                MMSingleton<GameManager>.Instance.SetTimeScale(0.0f);
                // The status must be captured before it is set to Paused. Otherwise UnPause would
                // restore Paused.
                _statusBeforePause = MMSingleton<GameManager>.Instance.Status;
                MMSingleton<GameManager>.Instance.SetStatus(GameStatus.Paused);
                MMEventManager.TriggerEvent(new MMGameEvent("PauseOn"));
            }
            else
            {
                UnPause();
            }
        }
        
        /// <summary>
        /// Unpause the game
        /// </summary>
        public virtual void UnPause()
        {
            MMSingleton<GameManager>.Instance.ResetTimeScale();
            // Returns to the status saved at pause time, rather than always returning to
            // GameInProgress.
            MMSingleton<GameManager>.Instance.SetStatus(_statusBeforePause);
            MMEventManager.TriggerEvent(new MMGameEvent("PauseOff"));
        }
        
        /// <summary>
        /// Fired when the application quits, triggers a save event
        /// </summary>
        protected virtual void OnApplicationQuit()
        {
            MMEventManager.TriggerEvent(new MMGameEvent("Save"));
        }        
    }
}
