/*
 * Scene references for the stimulus view: the focus transform and the three stimulus slots shown
 * together.
 */
using UnityEngine;
using TMPro;
using JALVOTIA.Core;

namespace MuriMulti
{

	public class MuriMultiStimulusViewElements: CoreStimulusViewElements
	{
		public Transform foucs;
		public MuriMultiStimulusItemElements stimLeft;
		public MuriMultiStimulusItemElements stimCenter;
		public MuriMultiStimulusItemElements stimRight;
	}
}
