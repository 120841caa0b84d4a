/*
 * Compressed-layout element listing the arrow transforms laid out in a row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class SquaredFlankerCompressedElements : SquaredCompresedElements
	{
		public List<Transform> arrows;
	}
}
