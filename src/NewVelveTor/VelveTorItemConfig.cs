/*
 * Per-trial display values for the stimulus and both response buttons, with colors already
 * resolved from names to Color by VelveTorItemConfigurator.
 */
using UnityEngine;
using NewMuri;
namespace NewVelveTor
{
	public class VelveTorItemConfig
	{
		public SquaredCompressedConfig CompressedConfig { get; set; }
		public string stimLabel;
		public Color stimColor;
		public string resp1Label;
		public Color resp1Color;
		public string resp2Label;
		public Color resp2Color;
	}
}
