using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoStimulusItemViewElements: CoreStimulusViewElements
	{
		/// <summary>
		/// Receives the stimLeft or stimRight sprite from the item config.
		/// </summary>
		public Image arrow;
	}
}
