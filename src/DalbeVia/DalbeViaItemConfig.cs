using NewMuri;

namespace NewDalbeVia
{
	/// <summary>
	/// The texts of one trial as shown, overwritten by the item configurator on every update.
	/// </summary>
	public class DalbeViaItemConfig
	{
		public SquaredCompressedConfig CompressedConfig { get; set; }
		public string stimLabel;
		public string resp1Label;
		public string resp2Label;
	}
}
