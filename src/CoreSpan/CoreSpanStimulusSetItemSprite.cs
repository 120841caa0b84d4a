/*
 * Stimulus set item that carries a Sprite.
 */
using UnityEngine;

namespace CoreSpan
{
	public class CoreSpanStimulusSetItemSprite : ICoreSpanStimulusSetItem
	{
		public Sprite sprite;
	}

}
