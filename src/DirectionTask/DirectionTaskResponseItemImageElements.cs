/*
 * Holds one response button and caches its Canvas, which DirectionTaskResponseViewElements
 * switches together with the GameObject to show or hide that button.
 */
using _Tasks._EFMat.Remote._Pathfinder._PathfinderTask.TaskRunner.View;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using TaskPattern;
using UnityEngine.Assertions;

namespace DirectionTask
{
    [RequireComponent(typeof(Canvas))]
    public class DirectionTaskResponseItemImageElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Button  Button { get; private set; }

        public Canvas Canvas { get; private set; }

        void Awake()
        {
            Canvas = GetComponent<Canvas>();
        }
    }
}
