/*
 * Scene component exposing the Inspector-set Container that Present activates and the element
 * whose Button takes default taps.
 */
using UnityEngine;

namespace CoreTP
{
    public class CoreTroActivityViewElements : MonoBehaviour, ICoreTroActivityViewElements, ICoreDefaultTapElementSource
    {
        [field: SerializeField] public Transform Container {get; set;}
        [field: SerializeField] public MonoBehaviour DefaultTapElement {get; set;}
    }
}
