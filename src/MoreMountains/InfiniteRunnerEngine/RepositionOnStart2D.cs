using UnityEngine;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// This class makes this object reposition itself to be perfectly aligned with something on the ground layer above it when enabled
	/// </summary>
	public class RepositionOnStart2D: MonoBehaviour 
	{
		[FormerlySerializedAs("PositionOffset")]
		[SerializeField]
		private Vector3 positionOffset;
        protected const float RaycastLength = 20f;
        /// <summary>
        /// On enable, we make our raycasts
        /// </summary>
        protected virtual void OnEnable()
		{
			Vector3 origin = transform.position;
			// Casts 20 units upward and hits only colliders on the layer named "Ground". Without a
			// hit, the object stays where it is. This runs again on every enable.
			RaycastHit2D raycast1 = MoreMountains.Tools.MMDebug.RayCast(origin,Vector2.up,RaycastLength, 1 << LayerMask.NameToLayer("Ground"),Color.gray,true);
			RaycastHit2D raycast2 = MoreMountains.Tools.MMDebug.RayCast(origin,Vector2.up,RaycastLength, 1 << LayerMask.NameToLayer("Ground"),Color.gray,true);
			if (raycast1)
			{
				Reposition(raycast1.collider.transform.position);
			}
			if (raycast2)
			{
				Reposition(raycast2.collider.transform.position);
			}
		}

		/// <summary>
		/// Repositions our object based on the specified repositionOrigin
		/// </summary>
		/// <param name="repositionOrigin">Reposition origin.</param>
		protected virtual void Reposition(Vector3 repositionOrigin)
		{
			Vector3 position;
			position.x=repositionOrigin.x+positionOffset.x;
			position.y=repositionOrigin.y+positionOffset.y;
			position.z=repositionOrigin.z+positionOffset.z;
			// The object's own position is discarded: only the hit collider's position plus
			// positionOffset counts.
			transform.position=position;
		}
	}
}
