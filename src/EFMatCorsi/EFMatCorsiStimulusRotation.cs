/*
 * Mirrors the stimulus layout by scaling the rotation canvas by -1 on each chosen axis. It then
 * moves each block's container to its rotationContainer's world position, raised by a fixed offset
 * when flipping vertically. Nothing changes when neither flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EFMatCorsi {
	public class EFMatCorsiStimulusRotation {
		public Transform rotationCanvas;
		public bool flipHorizontally = false;
		public bool flipVertically = false;
		private float offset = 0.46f;

		public void SetRotation(List<EFMatCorsiStimulusItemViewElements> stims) {
			if (flipHorizontally || flipVertically) {
				Vector3 val = new Vector3(1f, 1f, 1f);
				val.x = (flipHorizontally) ? -1f : val.x;
				val.y = (flipVertically) ? -1f : val.y;
				rotationCanvas.localScale = val;
				foreach (EFMatCorsiStimulusItemViewElements stim in stims) {
					if (flipVertically) {
						stim.container.position = new Vector3(stim.rotationContainer.transform.position.x, stim.rotationContainer.transform.position.y + offset, stim.rotationContainer.transform.position.z);
					} else {
						stim.container.position = stim.rotationContainer.transform.position;
					}
				}
			}
		}
	}
}
