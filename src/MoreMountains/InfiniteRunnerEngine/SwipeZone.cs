using System;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// A class used to simulate a swipe based input
	/// </summary>
	public class SwipeZone : MMSwipeZone
	{
		/// <summary>
		/// Simulate the corresponding directional input
		/// </summary>
		protected override void Swipe()
		{
			// Each swipe becomes a single button-down call. No matching release is sent from here.
			switch (_swipeDirection)
			{
				case MMPossibleSwipeDirections.Down:
					MMSingleton<InputManager>.Instance.DownButtonDown();
					break;
				case MMPossibleSwipeDirections.Up:
					MMSingleton<InputManager>.Instance.UpButtonDown();
					break;
				case MMPossibleSwipeDirections.Left:
					MMSingleton<InputManager>.Instance.LeftButtonDown();
					break;
				case MMPossibleSwipeDirections.Right:
					MMSingleton<InputManager>.Instance.RightButtonDown();
					break;
				default:
					// Any direction other than the four handled above throws.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Simulate a primary action press.
		/// </summary>
		protected override void Press()
		{
			// A tap is treated as a press of the main action.
			MMSingleton<InputManager>.Instance.MainActionButtonDown();
		}
	}
}
