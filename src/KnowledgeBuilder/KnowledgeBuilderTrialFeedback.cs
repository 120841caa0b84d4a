/*
 * Shows feedback after a Knowledge Builder trial and reports back when the user is done.
 * PresentTrialFeedback stores the callback, creates a view with this object as its delegate, and
 * presents it. The view's done button leads through DoneSelected to End, which dismisses the view
 * and then invokes the callback.
 */
using System;
using UnityEngine;
using KBGeneralTask.Trial;


namespace KnowledgeBuilder{
    public class KBTrialFeedback : ITrialFeedback, IKBTrialFeedbackViewDelegate{
        private KBTrialFeedbackProperties _config;
        private Action<KBTrialFeedback> _feedbackDone;

        private KBTrialFeedbackView _view;

        public void PresentTrialFeedback(ITrialFeedbackProperties properties, Action<ITrialFeedback> done){
            _feedbackDone = done;
            
            _config = properties as KBTrialFeedbackProperties;
            CreateView();

            Present();
        }

       
        public void End(){

            Dismiss();
            // Dismiss runs before the callback, so the view is hidden before whatever the callback
            // starts.
            _feedbackDone?.Invoke(this);
        }


        public void DoneSelected()
        {
            End();
        }
       

        void Present()
        {
            _view?.Present(_config);
        }
        void Dismiss()
        {
            _view?.Dismiss();
        }   

        void CreateView()
        {
             _view = new KBTrialFeedbackView();
             // Registering this object as delegate is what routes the view's done button back to
             // DoneSelected.
             _view.viewDelegate = this;
        }
    }
    public class KBTrialFeedbackProperties : ITrialFeedbackProperties
    {       
        public KBTrialFeedbackViewElements viewElements;
        public string feedbackMessage;
        public string infoText;
        public bool isCorrect;
        public int correctIndex;

    }
}
