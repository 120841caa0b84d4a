/*
 * An empty flanker-specific subtype of the congruency timing config, creatable as an asset from
 * the Unity editor menu.
 */
using UnityEngine;

namespace EFMatFlanker
{
    [CreateAssetMenu(fileName = "EFMatFlankerTiming", menuName = "TDK/EFMat/EFMatFlanker/EFMatFlankerTiming", order = 1)]
    public class EFMatFlankerTimingConfig :EFMatCongruency.EFMatCongruencyTimingConfig
    {
        
    }

}
