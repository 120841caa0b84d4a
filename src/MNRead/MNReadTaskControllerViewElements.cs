/*
 * Scene component holding the container, the task view elements and the stimulus sets that
 * builders search by key.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
	public class MNReadTaskControllerViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;

		public MNReadTaskViewElements taskViewElements;
		
		public List<MNReadStimulusSet> stimulusSets;


	}
}
