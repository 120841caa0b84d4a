/*
 * Scene references for one stimulus slot: an image with labels above, on and below it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using JALVOTIA.Core;

namespace MuriMulti
{
	public class MuriMultiStimulusItemElements : CoreStimulusViewElements
	{
		public Image image;
		public TextMeshProUGUI topLabel;
		public TextMeshProUGUI label;
		public TextMeshProUGUI bottomLabel;
	}
}
