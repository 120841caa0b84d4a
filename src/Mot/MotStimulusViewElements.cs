/*
 * Scene references for the stimulus view. Unity's FixedUpdate on this component forwards each
 * physics step to the callback the view sets.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace Mot
{
    /// <summary>
    /// Elements used by a MotStimulusView
    /// </summary>
    public class MotStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public RectTransform arenaRectTransform;
        public MotStimulusBallViewElements ballPrefab;

        /// <summary>
        /// Null outside a trial, so physics steps do nothing then.
        /// </summary>
        public Action FixedUpdateCallback;
        
        private void FixedUpdate()
        {
            FixedUpdateCallback?.Invoke();
        }
    }
}
