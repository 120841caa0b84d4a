/*
 * Unity component holding scene references for the GoNoGo view: container, stimulus and response
 * elements, info HUD, session timer debug text and remedial splash elements. `[field:
 * SerializeField]` lets the inspector set each auto-property's backing field while code can only
 * read it.
 */
using EFMat;
using StartEmo;
using CoreSessionTimer;
using PolyRulesGoNoGo.Shared;
using TaskPattern;
using UnityEngine;

namespace GoNoGo
{
    public class GoNoGoTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Transform Container { get; private set; }
        [field: SerializeField] public GoNoGoTaskStimulusViewElements StimulusViewElements { get; private set; }
        [field: SerializeField] public GoNoGoTaskResponseViewElements ResponseViewElements { get; private set; }
        [field: SerializeField] public TaskViewInfoHud InfoHud { get; private set; }
        [field: SerializeField] public SessionTimerDebugText SessionTimerDebugText { get; private set; }
        
        [field: SerializeField] public EFMatRemedialSplashViewElements remedialSplashViewElements { get;  private set; }
        
        /// <summary>
        /// Empty; the component does no setup on load.
        /// </summary>
        void Awake()
        {
        }
    }
}
