using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Add this class to an object with a 2D collider set to is trigger, and it'll be added to the game manager's coin pool if touched by the player
	/// </summary>
	public class Coin : PickableObject 
	{
		[FormerlySerializedAs("PointsToAdd")]
		[SerializeField]
		private int pointsToAdd=10;

        protected override void ObjectPicked()
        {
            // Each touch by a player adds pointsToAdd, 10 by default, to the GameManager's points.
            GameManager.Instance.AddPoints(pointsToAdd);
        }
    }
}
