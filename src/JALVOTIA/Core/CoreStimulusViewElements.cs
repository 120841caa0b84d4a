/*
 * Scene component holding the stimulus view's container transform, assigned in the Inspector.
 */
using UnityEngine;
using CoreTP;
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreStimulusViewElements : MonoBehaviour, ICoreStimulusViewElements {
		public Transform container;
	}
}
