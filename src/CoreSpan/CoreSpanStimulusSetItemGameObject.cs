/*
 * Stimulus set item that carries a GameObject.
 */
using UnityEngine;

namespace CoreSpan
{
	public class CoreSpanStimulusSetItemGameObject : ICoreSpanStimulusSetItem
	{
		public GameObject gameObject;
	}

}
