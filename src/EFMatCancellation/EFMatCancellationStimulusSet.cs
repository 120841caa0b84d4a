using System.Collections.Generic;
using UnityEngine;

namespace EFMatCancellation
{
    /// <summary>The pictures of the cancellation rows, indexed by a row item's imageIndex.</summary>
    [CreateAssetMenu(fileName = "EFMatCancellation", menuName = "Assessment Assets/EFMat/EFMat Cancellation Stimulus Set", order = 1)]
    public class EFMatCancellationStimulusSet : ScriptableObject
    {
    }
}
