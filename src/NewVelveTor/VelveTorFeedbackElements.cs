/*
 * Holds scene references to two feedback images, x and check, for a stimulus item.
 */
using UnityEngine;
using UnityEngine.UI;
using NewMuri;
using UnityEngine.Serialization;
using JALVOTIA.Core;

namespace NewVelveTor
{
	public class VelveTorFeedbackElements : CoreStimulusViewElements
	{
		public Image x;
		public Image check;
	}
}
