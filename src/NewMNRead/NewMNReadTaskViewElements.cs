/*
 * Scene component exposing the container and the stimulus and response view elements.
 */
using TaskPattern;
using UnityEngine;

namespace NewMNRead
{
	public class NewMNReadTaskViewElements : MonoBehaviour, ITaskViewElements
	{
		/// <summary>
		/// field:SerializeField lets the inspector set the backing field while code can only read
		/// the property.
		/// </summary>
		[field:SerializeField]
		public Transform Container { get; private set; }
		
		
		
		[field:SerializeField]
		public NewMNReadTaskStimulusViewElements StimulusViewElements { get; private set; }

		[field:SerializeField]
		public NewMNReadTaskResponseViewElements ResponseViewElements { get; private set; }

		
		private void Awake()
		{
		}
		
	}
}
