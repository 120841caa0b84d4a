/*
 * Stimulus set item that wraps a GameObject instead of a sprite.
 */
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusSetItemGameObject: IEFMatCorsiStimulusSetItem
    {
        public GameObject gameObject;
    }
}
