using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// A child of the PickableObject class, this one lets you trigger a temporary speed multiplication
	/// </summary>
	public class SpeedBonus : PickableObject
	{
		[FormerlySerializedAs("SpeedFactor")]
		[SerializeField]
		private float speedFactor=2f;
		[FormerlySerializedAs("EffectDuration")]
		[SerializeField]
		private float effectDuration=5f;

		/// <summary>
		/// When picked, we trigger a speed multiplication in the LevelManager
		/// </summary>
		protected override void ObjectPicked()
		{
			// Without a LevelManager there is no speed to multiply, so picking it up only plays
			// the effect and sound.
			if(LevelManager.Instance==null)
			{
				return;
			}
			
			// With the defaults, this doubles the level speed for 5 seconds.
			LevelManager.Instance.TemporarilyMultiplySpeed (speedFactor, effectDuration);
		}
	}
}
