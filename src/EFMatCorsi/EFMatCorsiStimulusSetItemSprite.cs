/*
 * Stimulus set item wrapping one sprite, as GetSprite returns it.
 */
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusSetItemSprite: IEFMatCorsiStimulusSetItem
    {
        public Sprite sprite; 
    }
}
