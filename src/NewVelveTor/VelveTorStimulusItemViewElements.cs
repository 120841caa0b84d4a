/*
 * Scene references for one stimulus item: its outline, the text label that receives the stimulus
 * word and color, and its feedback images.
 */
using UnityEngine;
using NewMuri;
using UnityEngine.UI;
using TMPro;
using NewVelveTor;
using UnityEngine.Serialization;
using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorStimulusItemViewElements : CoreStimulusViewElements
	{
		public Image outline;
		public TMP_Text label;
		public VelveTorFeedbackElements feedbackElements;
	}
}
