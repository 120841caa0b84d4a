/*
 * Gives the response view the item config whose response labels and colors it shows.
 */
using TaskPattern;
using UnityEngine;
using NewMuri;
using JALVOTIA.Core;
namespace NewVelveTor
{
	public class VelveTorResponseViewConfig : BaseSquaredTaskResponseViewConfig
	{
		public VelveTorItemConfig itemConfig;
	}
}
