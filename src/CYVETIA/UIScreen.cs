/*
 * An empty MonoBehaviour, usable as a component type on Unity objects.
 */
using UnityEngine;

namespace CYVETIA {
	public class UIScreen: MonoBehaviour {
	}
}
