using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoStimulusViewElements: CoreStimulusViewElements
	{
		/// <summary>
		/// stimA always shows stimLeft and stimB stimRight; both are hidden on dismiss.
		/// </summary>
		public LanneVoStimulusItemViewElements stimA;
		public LanneVoStimulusItemViewElements stimB;
	}
}
