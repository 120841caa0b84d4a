/*
 * Scene component that looks up view elements by key; the base returns null for every key.
 */
using UnityEngine;
using CoreTP;

namespace JALVOTIA.Core {
	public class CoreViewElementsProvider : MonoBehaviour, ICoreViewElementsProvider {
		public virtual ICoreViewElements ViewElementsWithKey(string key) {
			return null;
		}
	}
}
