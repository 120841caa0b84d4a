/*
 * Scene references that the stimulus view turns on and off and positions, plus the fonts it picks
 * from and the vertical step it uses to move the box.
 */
using System.Collections.Generic;
using JALVOTIA.Core;
using TMPro;
using UnityEngine;

namespace NewDmccAxCpt {
  public class DmccAxCptStimulusViewElements : CoreStimulusViewElements {
		public DmccAxCptStimulusItemViewElements outline;
		public DmccAxCptStimulusItemViewElements letter;
		public Transform delayDisplay;
		public Transform itiDisplay;
		public Transform boxXform;
    public TMP_Text delayLabel;
    public TMP_Text itiLabel1;
    public TMP_Text itiLabel2;
    public TMP_Text itiLabel3;
		public List<TMP_FontAsset> fontAssets;
		/// <summary>
		/// Unit distance that ShowBorder and ShowProbe multiply by the item's bcPosition.
		/// </summary>
		public float offCenterOffset = 1.6f;
  }
}
