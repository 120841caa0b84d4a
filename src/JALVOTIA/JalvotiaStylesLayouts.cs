/*
 * Declares data-only layout types: an item with a container, a radial item adding a spoke, a
 * radial layout listing radial items, and an asset holding a sprite and colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class JalvotiaLayoutItem : MonoBehaviour
	{
		public Transform container;
	}

	public class JalvotiaRadialLayout : MonoBehaviour
	{
	    public List<JalvotiaRadialLayoutItem> items;
	}

	public class JalvotiaRadialLayoutItem : JalvotiaLayoutItem
	{
		public Transform spoke;
	}

	[CreateAssetMenu(fileName = "JalvotiaStyleRadialLayout", menuName = "Assessment Assets/JALVOTIA/Style/Layout Radial", order = 1)]
	public class JalvotiaStyleRadialLayout : ScriptableObject
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
