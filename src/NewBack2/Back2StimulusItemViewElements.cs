/*
 * One stimulus slot's images: the picture, its colored outline and an X overlay.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;


namespace NewBack2
{
	public class Back2StimulusItemViewElements : CoreStimulusViewElements
	{
        public Image outline;
        public Image image;
        public Image x;
	}
}
