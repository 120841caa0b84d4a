/*
 * Scene references for the stimulus view: the container it toggles active, the stim items it fills
 * by position, and the camera whose background colour it sets.
 */
using System.Collections.Generic;
using SimpleStimulusResponse.Task.Stimulus.Item;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Stimulus
{
	public class SimpleStimulusResponseTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;

		public List<SimpleStimulusResponseStimulusItemViewElements> stimItems;
		
		public Camera cam;
	}
}
