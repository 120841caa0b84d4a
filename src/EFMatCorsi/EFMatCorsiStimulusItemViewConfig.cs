/*
 * Per-block settings; a null sprite makes the block plain, and both colours default to magenta.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusItemViewConfig: ITaskViewConfig
    {
        public Sprite sprite;
		public float cueTime;
		public float slideUpDuration;
		public float slideDownDuration;
		public Color blockColor = Color.magenta;
		public Color blockActiveColor = Color.magenta;
	}
}
