/*
 * Scene references for the two response items and feedback. Awake hides the container, so no
 * buttons appear until the response view sets up a trial.
 */
using UnityEngine;
using NewMuri;
using UnityEngine.Serialization;
using JALVOTIA.Core;
namespace NewVelveTor
{
	public class VelveTorResponseViewElements : CoreResponseViewElements
	{
		public VelveTorResponseItemViewElements itemA;
		public VelveTorResponseItemViewElements itemB;
		public MuriFeedbackViewElements feedback;

		private void Awake()
		{
			container.gameObject.SetActive(false);
		}
	}
}
