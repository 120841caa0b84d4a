using UnityEngine;

namespace NewLanneVo
{
	/// <summary>
	/// The sprites and labels of one trial, overwritten by the item configurator on every update.
	/// </summary>
	public class LanneVoItemConfig
	{
		public Sprite stimLeft;
		public Sprite stimRight;
		public string choiceA;
		public string choiceB;
	}
}
