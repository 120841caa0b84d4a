/*
 * A MonoBehaviour with no members of its own; it adds no behavior.
 */
using UnityEngine;

namespace CoreStyle.Animation {
    public class CoreStyledTransitionParams : MonoBehaviour {

    }
}
