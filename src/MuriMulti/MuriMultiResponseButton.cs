/*
 * Per-button component that lets a key press act like a tap. Update polls Key each frame and
 * forwards the field Index to the view's TapButton, which ignores it unless keyboard input is
 * open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MuriMulti
{
	public class MuriMultiResponseButton : MonoBehaviour
	{
		MuriMultiResponseView _muriMultiResponseView;

		public Button Button;
		public Button BottomButton;
		public TextMeshProUGUI Label;
		public string responseColor;
		public TextMeshProUGUI KeyLabel;
		public Image BackgroundImage;
		public KeyCode Key;
		public int Index;


		private void Update()
		{
			if (Input.GetKeyDown(Key))
			{
				OnClick(Index);
			}
		}

		public void SetResponseView(MuriMultiResponseView MuriMultiResponseView)
		{
			_muriMultiResponseView = MuriMultiResponseView;
		}

		public void OnClick(int Index)
		{
			_muriMultiResponseView.TapButton(Index);
		}

	}

}
