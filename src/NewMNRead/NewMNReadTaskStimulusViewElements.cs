/*
 * Scene references for the stimulus container and its TextMeshPro text.
 */
using TaskPattern;
using UnityEngine;
using TMPro;

namespace NewMNRead
{
	public class NewMNReadTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform Container;

		public TMP_Text StimulusText;
	}
}
