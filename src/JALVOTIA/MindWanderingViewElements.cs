/*
 * Scene references for the probe: a button prefab, the prompt text and the parent that holds the
 * response buttons. Every helper acts on each current child of buttonsParent, so anything else
 * placed there is also shown, hidden, enabled or destroyed.
 */
using DG.Tweening;
using LeanGUIShapes;
using JALVOTIA.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA.Core
{
	public class MindWanderingViewElements : CoreTrialElementViewElements
	{
		public GameObject buttonPrefab;
		public TMP_Text promptText;
		public GridLayoutGroup buttonGrid;
		public Transform buttonsParent;


		public GameObject CreateButton()
		{
			// New buttons go under buttonsParent, which is how the other helpers find them.
			return Instantiate(buttonPrefab, buttonsParent);
		}

		public void RemoveButtons()
		{
			foreach (Transform button in buttonsParent)
			{
				// Unity destroys objects at the end of the frame, so these children still count
				// until then.
				Destroy(button.gameObject);
			}

		}

		public void HideButtons()
		{
			foreach (Transform button in buttonsParent)
			{
				button.gameObject.SetActive(false);
			}
			
		}

		public void ShowButtons()
		{
			foreach (Transform button in buttonsParent)
			{
				button.gameObject.SetActive(true);
			}
		}

		public void EnableButtons()
		{
			foreach (Transform button in buttonsParent)
			{
				// Each child needs a Button component.
				button.gameObject.GetComponent<Button>().interactable = true;
			}
		}
		
		public void DisableButtons()
		{
			foreach (Transform button in buttonsParent)
			{
				button.gameObject.GetComponent<Button>().interactable = false;
			}
		}
	}
}
