/*
 * Unity component holding the view elements that the builder hands to the stimulus and response
 * views. The field attribute lets the inspector set TaskViewElements despite its private setter.
 */
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskControllerViewElements : GeneralTaskControllerViewElements, ITaskViewElements
    {
        public Transform container;

        [field: SerializeField]
        public DirectionTaskViewElements TaskViewElements { get; private set; }

        private void Awake()
        {
        }
    }
}
