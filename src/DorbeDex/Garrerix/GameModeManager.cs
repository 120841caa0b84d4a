/*
 * Holds global game state as statics: a paused flag whose events fire only on an actual change,
 * and the current game mode, whose setter also selects the matching game manager singleton for
 * Span or NBack.
 */
using System;
using UnityEngine;

namespace DorbeDex.Garrerix {
    public class GameModeManager : Singleton<GameModeManager>
    {
		public static event Action GamePaused;
		public static event Action GameUnpaused;

		public static GarrerixGameManager CurrentGameManager { get; private set;}

		public static bool IsPaused { get; private set; } = false;

		// Static so other objects can use it; it doesn't need to be in the singleton.
		public static bool gameModesStale = false;
		public static bool isTutorial = false;
		public static bool RetryAvailable { get { return false; } }

		public static void Pause() {
			if(IsPaused == true)
				return;

			IsPaused = true;
			if(GamePaused != null) {
				GamePaused();
			}
		}

		public static void Unpause() {
			if(IsPaused == false)
				return;

			IsPaused = false;
			if(GameUnpaused != null) {
				GameUnpaused();
			}
		}

		/// <summary>
		/// Starts at MAX, which matches no case, so CurrentGameManager stays null until Span or
		/// NBack is assigned.
		/// </summary>
		private static GameMode gameMode = GameMode.MAX;

		public static GameMode GameMode
		{
			get	{
				return gameMode;
			}
			set	{
				gameMode = value;

				switch(value) {
					case GameMode.Span:
						CurrentGameManager = Span.New.SpanManager.Instance;
						break;
					case GameMode.NBack:
						CurrentGameManager = NBack.NBackGameManager.Instance;
						break;
					// For other modes the previous CurrentGameManager is kept, not cleared.
					default:
						break;
				}
			}
		}
	}
}
