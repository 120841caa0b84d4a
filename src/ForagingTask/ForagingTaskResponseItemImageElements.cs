/*
 * Scene references for a response item shown as a button. Its Canvas is fetched in Awake, and
 * RequireComponent keeps that Canvas present.
 */
using System.Numerics;
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace ForagingTask
{
    [RequireComponent(typeof(Canvas))]
    public class ForagingTaskResponseItemImageElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Button Button { get; private set; }
        public Canvas Canvas { get; private set; }

        private void Awake()
        {
            Canvas = GetComponent<Canvas>();
        }
    }
}
