/*
 * Presents and dismisses one task view and reports completion to the caller through a callback
 * that receives this presenter. The view comes from TaskViewSelector when one is set, otherwise
 * from TaskView. Present and Dismiss always return false, so completion is signalled only through
 * the callbacks.
 */
using System;
using DG.Tweening;

namespace TaskPattern
{
    public class GeneralTaskViewPresenter : ITaskViewPresenter
    {
        public ITaskViewPresenterConfig Config { get; set; }
        public ITaskView TaskView { get; set; }
        
        public Func<ITaskView> TaskViewSelector { get; private set; }
        
        protected Action<ITaskViewPresenter> _presentdone;
        protected Action<ITaskViewPresenter> _dismissDone;
        
        public virtual void Configure(ITaskViewPresenterConfig config)
        {
            Config = config;
        }
        
        private ITaskView UseTaskView()
        {
            // When a selector is set, it takes precedence over TaskView and is invoked on each
            // present and dismiss.
            if(TaskViewSelector != null)
            {
                return TaskViewSelector.Invoke();
            }
                        
            return TaskView;
        }

        public virtual bool Present(Action<ITaskViewPresenter> presentDone = null)
        {
            _presentdone = presentDone;
            // With no view, the callback is stored but never invoked.
            UseTaskView()?.Present(PresentTaskViewDone);
            return false;
        }
        
        protected virtual void PresentTaskViewDone(ITaskView affordance)
        {
            // Invoked first and then cleared, so each completion fires the callback once.
            _presentdone?.Invoke(this);
            _presentdone = null;
        }

        public virtual bool Dismiss(Action<ITaskViewPresenter> dismissDone = null)
        {
            _dismissDone = dismissDone;
            // A dismiss callback is kept apart from the present callback, so both can be pending
            // at once.
            UseTaskView()?.Dismiss(DismissTaskViewDone);
            return false;
        }

        protected virtual void DismissTaskViewDone(ITaskView affordance)
        {
            _dismissDone?.Invoke(this);
            _dismissDone = null;
        }
    }
}
