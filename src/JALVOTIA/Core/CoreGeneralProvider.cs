/*
 * Returns the active scene GameObject with the given name through GameObject.Find, or null when
 * none matches.
 */
using UnityEngine;
using UnityEngine.UI;

using TPUI;

namespace JALVOTIA.Core {
	public class CoreGeneralProvider : Singleton<CoreGeneralProvider> {
		public GameObject GameObjectNamed(string name) { return GameObject.Find(name); }
	}
}
