/*
 * Inspector-editable transition timing component; delay starts at zero and duration at 0.3.
 */
using UnityEngine;

namespace ActivityUx
{
    public class TransitionProperties : MonoBehaviour, ITransitionProperties
    {
        [field: SerializeField] public float delay      { get; set; }
        [field: SerializeField] public float duration   { get; set; } = 0.3f;
    }
}
