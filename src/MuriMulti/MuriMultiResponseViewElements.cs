/*
 * Scene references for the response panel; the order of ResponseButtons sets each button's
 * response index.
 */
using System.Collections.Generic;
using LeanGUIShapes;
using TMPro;
using UnityEngine.UI;
using LeTai.Asset.TranslucentImage;
using JALVOTIA.Core;

namespace MuriMulti
{
	public class MuriMultiResponseViewElements : CoreResponseViewElements
	{
		public Button button2;
		public List<MuriMultiResponseButton> ResponseButtons;
	}
}
