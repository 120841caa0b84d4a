/*
 * Compressed-layout element listing the item transforms laid out in a row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class SquaredSimonCompressedElements : SquaredCompresedElements
	{
		public List<Transform> items;
	}
}
