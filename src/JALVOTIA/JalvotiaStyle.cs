/*
 * Resource asset whose StyleSet an observer takes in Awake when it has no style set assigned.
 */
using UnityEngine;

namespace JALVOTIA
{
	[CreateAssetMenu(fileName = "JalvotiaStyle", menuName = "Assessment Assets/JALVOTIA/Style/Style", order = 1)]
	public class JalvotiaStyle : ScriptableObject
	{
		public string key;
		public JalvotiaStylesSet StyleSet;
		public bool enableDynamicUpdate = true;
	}
}
