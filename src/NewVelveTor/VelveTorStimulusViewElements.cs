/*
 * Holds the stimulus item and starts its container inactive, so nothing shows until
 * VelveTorStimulusView presents.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NewMuri;
using UnityEngine.Serialization;
using JALVOTIA.Core;

namespace NewVelveTor
{
	public class VelveTorStimulusViewElements : CoreStimulusViewElements
	{
		public VelveTorStimulusItemViewElements stimA;
		
		private void Awake()
		{
			container.gameObject.SetActive(false); // start in an inactive state
		}
	}
}
