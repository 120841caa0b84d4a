using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoResponseViewElements: CoreResponseViewElements
	{
		/// <summary>
		/// Tapping itemA reports response 1 and tapping itemB reports response 2.
		/// </summary>
		public LanneVoResponseItemViewElements itemA;
		public LanneVoResponseItemViewElements itemB;
	}
}
