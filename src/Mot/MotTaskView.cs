/*
 * Mot task view that only shows and hides its container. Its lifecycle hooks are empty, and
 * PresentTrialFeedback calls done immediately, so this view shows no feedback.
 */
using TaskPattern;
using EFMat;
using UnityEngine;


namespace Mot{    
    public class MotTaskView: GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate{

        #region VIEW
        MotTaskViewElements _elements => Elements as MotTaskViewElements;        
        MotTaskViewConfig _config => Config as MotTaskViewConfig;
        public MotTaskViewElements GetElements => _elements;
        #endregion

        #region LIFECYCLE
        protected override bool DoPresent(){
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public void TrialWillRun(ITaskTrial trial){
            
        }

        public void TrialDidRun(ITaskTrial trial)
        {
            
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done)
        {
            done?.Invoke(this);
        }

        #endregion   

    }
}
