/*
 * A view for the Mot controller that only exposes its elements cast to
 * MotTaskControllerViewElements, or null for any other type.
 */
using EFMat;
using MoreMountains.Feedbacks;
using TaskPattern;
using UnityEngine;

namespace Mot {
	public class MotTaskControllerView : GeneralTaskView {
		private MotTaskControllerViewElements _elements { get { return Elements as MotTaskControllerViewElements; } }
	}
}
