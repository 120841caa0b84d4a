using System;
using System.Collections;
using UnityEngine;
using RALNOFEN.Utility;
using DirectionTask.Input;
using DirectionTaskDataset.Input;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Runner that moves between a center lane and left, right, up or down lanes in response to stimuli,
	/// and reports the response time when it leaves the center.
	/// </summary>
	public sealed class ListenRunner : PlayableCharacter
	{
		/// <summary>
		/// Lane indices are 1-based on both axes: 1 is left or down, 2 is the center, 3 is right or
		/// up. Initialize starts both at 2.
		/// </summary>
		int _currentHorizontalLane;
		int _currentVerticalLane;
		
		[Space(10)]
		[Header("Lanes")]
		[SerializeField] private float horizontalLaneWidth = 3f;
		[SerializeField] private float verticalLaneWidth = 2f;
		/// <summary>
		/// Fixed at 3, and the Start methods hard-code 1, 2 and 3, so changing these counts alone
		/// does not add lanes.
		/// </summary>
		private int numberOfHorizontalLanes = 3;
		private int numberOfVerticalLanes = 3;

		[SerializeField]
		private float numSecondsToChangeLane = 1f;
		
		bool _isMoving;
		bool _canMoveVertically = true;
		bool _canMoveHorizontally = true;

		private bool _wasMoved = false;
		private float presentationTime;
		private float playerResponseWindowRemaining;
		private DirectionMode currentDirectionMode;
		private Action<double> responseTimeCallback;
		private Vector3 originalPosition;
		
	
		[SerializeField]
		private AudioSource _audioSource;
		
		public void SetFeedbackVolume(float volume)
		{
			if (_audioSource != null)
			{
				_audioSource.volume = Mathf.Clamp01(volume);
			}
		}

		void OnDisable()
		{
			Debug.Log("Player Disabled");
		}

		protected override void Initialize()
		{
			base.Initialize();
			_currentHorizontalLane = 2;
			_currentVerticalLane = 2;
			originalPosition = transform.position;
		}

		public void DisableMovement()
		{
			_canMoveVertically = false;
			_canMoveHorizontally = false;
			ReturnToCenter();
		}
		
		/// <summary>
		/// forceMovement skips the direction-mode and DisableMovement flags, but a lane change
		/// already in progress still blocks the move.
		/// </summary>
		public override void LeftStart(bool forceMovement=false)
		{
			Debug.Log(!_canMoveHorizontally && !forceMovement);
		    if (!_canMoveHorizontally && !forceMovement) return;
			//Can't go left when on the leftmost lane.
			if (_currentHorizontalLane == 1 &&
				_currentVerticalLane == 2) return;
			//Can't change lane while another lane change is in progress.
			if (_isMoving) return;
			//Go left.
			_currentHorizontalLane = 1;
			_currentVerticalLane = 2;
			//Adjust the position.
			Move();
		}

		public override void RightStart(bool forceMovement=false)
		{
			if (!_canMoveHorizontally && !forceMovement) return;
			//Can't go right when on the rightmost lane.
			if (_currentHorizontalLane == numberOfHorizontalLanes &&
			    _currentVerticalLane == 2) return;
			//Can't change lane while another lane change is in progress.
			if (_isMoving) return;
			//Go right.
			_currentHorizontalLane = 3;
			_currentVerticalLane = 2;
			//Adjust the position.
			Move();
		}

		public override void DownStart(bool forceMovement=false)
		{
			if (!_canMoveVertically && !forceMovement) return;
			//Can't go down when on the lowest lane.
			if (_currentVerticalLane == 1 &&
			    _currentHorizontalLane == 2) return;
			//Can't change lane while another lane change is in progress.
			if (_isMoving) return;
			//Go down.
			_currentHorizontalLane = 2;
			_currentVerticalLane = 1;
			//Adjust the position.
			Move();
		}

		public override void UpStart(bool forceMovement=false)
		{
			if (!_canMoveVertically && !forceMovement) return;
			//Can't go up when on the highest lane.
			if (_currentVerticalLane == numberOfVerticalLanes &&
			    _currentHorizontalLane == 2) return;
			//Can't change lane while another lane change is in progress.
			if (_isMoving) return;
			//Go up.
			_currentHorizontalLane = 2;
			_currentVerticalLane = 3;
			//Adjust the position.
			Move();
		}
		
		Coroutine _activeMoveCo;

		public void ReturnToCenter()
		{
			_currentHorizontalLane = 2;
			_currentVerticalLane = 2;
			Move(); 
			// The move back never reports a response because both lanes are 2. Clearing the flag
			// re-arms reporting for the next stimulus.
			_wasMoved = false;
		} 
		
		/// <summary>
		/// Any lane off the center column reports a response every time. A vertical move reports
		/// only once until ReturnToCenter clears _wasMoved. SetResponseCallback and _audioSource
		/// must be set before the first off-center move.
		/// </summary>
		void Move()
		{
			if(_currentHorizontalLane != 2 || (_currentVerticalLane != 2 && !_wasMoved))
			{
				_wasMoved = true;
				// Time left in the response window at the moment of the move. Example: presented
				// at 10 s, ReactionTime 1.5, TimeOutTime 0.5, moved at 11.2 s, so 12 - 11.2 = 0.8
				// s remain.
				playerResponseWindowRemaining = presentationTime + ObstacleSpawner.ReactionTime +
				                                ObstacleSpawner.TimeOutTime - Time.time;
				// Only the lower bound matters here, so a late move records 0 rather than a
				// negative value.
				playerResponseWindowRemaining = Mathf.Clamp(playerResponseWindowRemaining, 0, playerResponseWindowRemaining);
				_audioSource.Play();
				responseTimeCallback(Epoch.Time);
			}

			// Stopping the running move lets a new target, such as ReturnToCenter, take over
			// mid-move. MoveTo then starts from the partly moved position.
			if (_activeMoveCo != null)
			{
				StopCoroutine(_activeMoveCo);
				_isMoving = false;
			}

			// Horizontal lanes lie along -forward. With width 3, lane 1 ends 3 units along
			// +forward, and lane 3 ends 3 units along -forward.
			var destination = originalPosition // start from original center
			    + (-transform.forward) * horizontalLaneWidth * (_currentHorizontalLane-2) // associated lanes
			    + transform.up * verticalLaneWidth * (_currentVerticalLane - 2); // center is the original pos here

			_activeMoveCo = StartCoroutine(MoveTo(destination, numSecondsToChangeLane)); // smooth them
		}

		/// <summary>
		/// Moves linearly over movementDuration seconds, then snaps to the exact destination. A
		/// duration of 0 snaps at once. While it runs, _isMoving blocks the Start methods.
		/// </summary>
		IEnumerator MoveTo(Vector3 destination, float movementDuration)
		{
			var elapsedTime = 0f;
			var startingPos = transform.position;
			_isMoving = true;
			while (elapsedTime < movementDuration)
			{
				transform.position = Vector3.Lerp(startingPos, destination, (elapsedTime / movementDuration));
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			transform.position = destination;
			_isMoving = false;
			_activeMoveCo = null;
		}

		
		
		public override void ApplyConfiguration(DirectionMode direction)
		{
			currentDirectionMode = direction;
			switch (currentDirectionMode)
			{
				case DirectionMode.UpDown:
					_canMoveVertically = true;
					_canMoveHorizontally = false;
					break;
				case DirectionMode.LeftRight:
					_canMoveHorizontally = true;
					_canMoveVertically = false;
					break;
				default:
					_canMoveHorizontally = true;
					_canMoveVertically = true;
					break;
			}
		}
		
		/// <summary>
		/// Each Start method puts the other axis at 2, so at most one axis is off-center. That is
		/// why checking horizontal first is unambiguous.
		/// </summary>
		public StimulusDirection GetDirection()
		{
			if (_currentHorizontalLane == 1)
				return StimulusDirection.Left;
			if (_currentHorizontalLane == 3)
				return StimulusDirection.Right;
			if (_currentVerticalLane == 1)
				return StimulusDirection.Down;
			if (_currentVerticalLane == 3)
				return StimulusDirection.Up;
			return StimulusDirection.None;
		}
		
		public bool WasMoved()
		{
			return _wasMoved;
		}


		/// <summary>
		/// Re-applying the mode restores the movement flags that DisableMovement turned off.
		/// </summary>
		public void SetPresentationTime()
		{
			presentationTime = Time.time;
			ApplyConfiguration(currentDirectionMode);
		}

		public bool wasMoved()
		{
			return _wasMoved;
		}

		public float getResponseTimeRemaining()
		{
			return playerResponseWindowRemaining;
		}

		/// <summary>
		/// Marks the runner as moved without playing feedback or calling the response callback.
		/// </summary>
		public void setResponseTimeRemaining(float f)
		{
			playerResponseWindowRemaining = f;
			_wasMoved = true;
		}

		public void SetResponseCallback(Action<double> callback)
		{
			responseTimeCallback = callback;
		}
	}
}
