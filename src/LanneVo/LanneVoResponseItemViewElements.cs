using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewLanneVo
{
	/// <summary>
	/// Scene references for one response button: its container, the button, its label and the
	/// label of its key.
	/// </summary>
	public class LanneVoResponseItemViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
	{
		public Transform container;
		public Button button;
		public TMP_Text buttonLabel;
		public TMP_Text keyboardButtonText;
	}
}
