/*
 * View elements carrying the container that a trial element view shows and hides; the default
 * button and its label are null unless overridden.
 */
using UnityEngine;
using UnityEngine.UI;
using TPUI;
using CoreTP;
using TMPro;

namespace JALVOTIA.Core {
public class CoreTrialElementViewElements : CoreViewElements {
	public Transform container;
	
	public virtual Button DefaultButton() {return null;}
	public virtual TMP_Text DefaultButtonLabel() {return null;}
}
}
