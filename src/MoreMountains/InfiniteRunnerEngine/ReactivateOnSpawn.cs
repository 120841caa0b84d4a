using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Adding this class to an object will make it reactivate each time it's spawned
	/// </summary>
	public class ReactivateOnSpawn : MonoBehaviour 
	{
		[FormerlySerializedAs("ShouldReactivate")]
		[SerializeField]
		private bool shouldReactivate=true;

		/// <summary>
		/// Called by the spawner, reactivates the object
		/// </summary>
		public virtual void Reactivate()
		{
			// When false, the spawner's call leaves the object in whatever active state it already
			// has.
			if (shouldReactivate)
			{
				gameObject.SetActive (true);	
			}
		}
	}
}
