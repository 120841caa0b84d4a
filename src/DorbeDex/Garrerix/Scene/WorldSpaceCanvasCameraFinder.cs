using UnityEngine;
namespace DorbeDex.Garrerix.Scene {
	public class WorldSpaceCanvasCameraFinder : MonoBehaviour {
		[SerializeField] private Canvas canvas;

		/// <summary>
		/// GarrerixCamera's Start runs first, so its Camera is already assigned here.
		/// </summary>
		void Start() {
			if (canvas) {
				canvas.worldCamera = GarrerixCamera.instance.Camera;
			}
		}
	}
}
