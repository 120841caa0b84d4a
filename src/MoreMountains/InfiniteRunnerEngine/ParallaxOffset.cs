using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Use this to create a texture that moves at a given speed : useful for backgrounds or foregrounds (aka bushes).
	/// </summary>
	public class ParallaxOffset : MonoBehaviour 
	{
		[FormerlySerializedAs("Speed")]
		// the speed at which the texture will be scrolling.
		[SerializeField]
		private float speed;

		protected RawImage rawImage;
		protected Renderer parallaxRenderer;
		protected Vector2 newOffset;
		protected float position;
		protected float yOffset;

        /// <summary>
        /// On Start, we grab our renderer
        /// </summary>
        protected virtual void Start()
        {
            // A mesh Renderer takes precedence. The RawImage is only looked up when there is no
            // Renderer.
            parallaxRenderer = GetComponent<Renderer>();
            if (parallaxRenderer == null)
            {
                // if this is a UI object, we try and get the image instead
                rawImage = GetComponent<RawImage>();
            }
        }

		/// <summary>
		/// On Update, we scroll our image
		/// </summary>
        protected virtual void Update()
		{
			if ((rawImage == null) && (parallaxRenderer == null))
			{
				// With neither component there is nothing to scroll, so no offset accumulates.
				return;
			}
            
            if (LevelManager.Instance != null)
            {
                // Example: speed 30, level speed 1 and deltaTime 0.02 give 30/300*1*0.02 = 0.002
                // texture widths per frame.
                position += speed/300f * LevelManager.Instance.Speed * Time.deltaTime;
            }
            else
            {
                position += speed/300f * Time.deltaTime;
            }

            // Subtracting one whole texture repeat leaves the tiled image unchanged while keeping
            // the value small.
            if (position > 1)
            {
                position--;
            }

			newOffset.x = position;
			newOffset.y = yOffset;

			// if we're dealing with mesh, we apply the offset to the material's texture.
			if (parallaxRenderer != null)
			{
				// Renderer.material makes a per-renderer copy on first access, so other objects
				// sharing the material don't scroll with it.
				parallaxRenderer.material.mainTextureOffset = newOffset;			
			}
			
			// if we're dealing with a UI object, we apply the offset to the RawImage
			if (rawImage != null)
			{
				rawImage.material.mainTextureOffset = newOffset; 
			}
		}
	}
}
