using UnityEngine;

namespace TPUI {
	/// <summary>
	/// A scene's one component of type T: Instance finds the first loaded one and keeps it. It
	/// never creates one, so Instance is null when the scene holds none.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T _instance;

		public static T Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}
	}
}
