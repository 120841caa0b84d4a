/*
 * Holds a container transform and the nested SMET view elements that the task builder reads.
 */
using UnityEngine;
using Stimuli;
using TaskPattern;
using EFMat;

namespace CYVETIA.SMET {
	public class SMETTaskControllerViewElements: GeneralTaskControllerViewElements, ITaskViewElements {
		public Transform container;

		public SMETTaskViewElements taskViewElements;
	}
}
