/*
 * Scene component that gives the stimulus view the container it activates.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyStimulusViewElements : MonoBehaviour, ITaskViewElements
	{
        public Transform container;
 	}
}
