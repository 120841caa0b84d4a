/*
 * A Unity component holding the scene references the Mot builders read: a container, the task view
 * elements, stimulus sets searched by key, and the practice feedback elements.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace Mot {
	public class MotTaskControllerViewElements : MonoBehaviour, ITaskViewElements {
		public Transform container;
		public MotTaskViewElements taskViewElements;
		public List<MotStimulusSet> stimulusSets;
		public MotPracticeFeedbackViewElements practiceFeedbackElements;
	}
}
