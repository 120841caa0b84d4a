/*
 * Subclass of StyledRoot that adds nothing; all behavior is inherited.
 */
using UnityEngine;
using LightJson;
using LightJson.Serialization;
using TMPro;
using CoreSkin;
using UnityEngine.UI;
using DG.Tweening;

namespace CoreStyle {
	public class StyledRootTester : StyledRoot {
        
	}
}
