using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Add this script to a button on your level map, and it'll allow your user to either 
	/// move the particle emitter there, or to access the corresponding scene if it's already on the map.
	/// </summary>
	public class MapButton : MonoBehaviour 
	{
		/// the name of the level to go upon selecting this button
		[FormerlySerializedAs("LevelName")]
		[SerializeField]
		private string levelName;

		/// <summary>
		/// When user presses this button, either moves the emitter if it's not in position, or loads the corresponding level.
		/// </summary>
		public virtual void PressMapButton()
		{
			// Unity compares the two positions approximately. The first press moves the emitter
			// onto this button, and a second press on the same button loads the level.
			if (MMSingleton<Map>.Instance.ActiveLevelParticleEmitter.transform.position!=this.transform.position)
			{
				MoveEmitter();
			}
			else
			{
				MMSingleton<Map>.Instance.GoToLevel(levelName);
			}
		}

		/// <summary>
		/// Moves the emitter to its new destination.
		/// </summary>
		protected virtual void MoveEmitter()
		{
			MMSingleton<Map>.Instance.ActiveLevelParticleEmitter.transform.position=this.transform.position;
			// The label always names the level under the emitter.
			MMSingleton<Map>.Instance.LevelNameText.text=levelName;
		}

	}
}
