/*
 * Drives one activity's lifecycle. Begin runs Init (presenter, presentation and group lookup),
 * InitDependencies, Setup and the Begin hook, then presents; only when the presenter reports that
 * presentation is done does the begin callback fire and StartActivity run. End runs EndActivity,
 * dismisses through the presenter, then DoEnd, and the end callback fires once from whichever path
 * reaches EndDone first. Subclasses override the protected hooks and read their typed properties,
 * delegates and presentation through the generic casting helpers.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace ActivityUx
{
    public class Activity : MonoBehaviour, IActivityDelegate
    {
        public string              id;
        public IActivityFlowDelegate    flowDelegate;
        public IActivityStateDelegate   stateDelegate;
                
        [SerializeField]
        public ActivityPresenter        presenter;
        [SerializeField]
        public ActivityPresentation     presentation;
        
        public int index;
        public ActivityGroup       activityGroup;
        
        [SerializeField]
        public bool isPersistent;
        public  bool isEnabled              = true;
        
        protected   IActivityProperties activityProperties;
        protected   Action<Activity>    beginDone;
        protected   Action<Activity>    endDone;
        protected Action<IActivityResult> _activityDone;
        public IActivityResult      _activityResult;
        
        // delegates
        public T                    ActivityDelegate<T>(object obj)     { return (T)obj; }
        /// <summary>
        /// Each helper is a direct cast, so asking for a type the field does not implement throws
        /// InvalidCastException; a null field yields null for reference types.
        /// </summary>
        public T                    FlowDelegate<T>()                   { return (T)flowDelegate; }
        public T                    StateDelegate<T>()                  { return (T)stateDelegate; }
        public T                    Presentation<T>()                   { return (T)(object)presentation; }
        
        // activity properties
        protected T ActivityProperties<T>()
        {
            return (T)activityProperties;
        }

        public event OnFinished onFinished;
        
        /// <summary>
        /// The order matters: GetPresentation hands the found presentation to the presenter, so
        /// GetPresenter has to run first.
        /// </summary>
        public virtual void Init([CanBeNull] IActivityProperties properties)
        {
            GetProperties( properties);
            GetPresenter();
            GetPresentation();
            GetActivityGroup();
        }
        
        protected virtual void GetProperties ( [CanBeNull] IActivityProperties properties)
        {
            // A null argument keeps the properties set earlier, so a later Begin with null reuses
            // the previous ones.
            if (properties != null)
            {
                activityProperties = properties;
            }
        }
        
        protected virtual void GetPresenter()
        {
            if (presenter == null)
            {
                presenter = GetComponent<ActivityPresenter>();
            }

            // After these steps a presenter exists (serialized reference, sibling component or
            // newly added one); it is given this activity so it can pass it on to the
            // presentation.
            if (presenter == null)
            {
                presenter = gameObject.AddComponent<ActivityPresenter>();
            }
            
            presenter.activityDelegate = this;
        }

        protected virtual void GetPresentation()
        {
            // `is null` tests only the C# reference, not Unity's overloaded equality, so a
            // destroyed but still referenced presentation is kept.
            if (presentation is null)
            {
                presentation = GetComponent<ActivityPresentation>();
            }

            // The presenter's presentation is overwritten each time, with null when no
            // ActivityPresentation was found.
            if (presenter != null)
            {
                presenter.presentation = presentation;
            }
        }

        protected virtual void GetActivityGroup()
        {
            if (activityGroup is null)
            {
                activityGroup = GetComponent<ActivityGroup>();
            }
        }

        /// <summary>
        /// Empty hooks that Begin calls in this order, right after Init.
        /// </summary>
        public virtual void InitDependencies() { }
        public virtual void Setup() { }

        public void Begin(
            [CanBeNull] IActivityProperties properties, 
            [CanBeNull] Action<Activity>    beginDone,
            Action<IActivityResult> activityDone = null
        )
        {
            // Callbacks are stored before any step runs, because presentation can finish
            // synchronously inside Present and reach BeginDone at once.
            this.beginDone = beginDone;
            _activityDone = activityDone;
            
            // The group's Init runs before this activity's own Init; repeated calls add no
            // duplicates, since AddActivity defaults to unique.
            if (activityGroup != null)
            {
                InitActivityGroup();
            }

            Init(properties);
            InitDependencies();
            Setup();
            Begin();
            
            // Only properties that also implement IActivityPresentationProperties reach the
            // presenter; any other properties lead to presenting with null.
            if (properties is IActivityPresentationProperties)
            {
                Present (properties as IActivityPresentationProperties);
            }
            else
            {
                Present();
            }
        }
        
        /// <summary>
        /// Runs after Setup and before presentation starts.
        /// </summary>
        protected virtual void Begin() {}
        
        private void InitActivityGroup()
        {
            activityGroup.Init();
        }

        private void BeginDone()
        {
            // begin done callback gets called before StartActivity is called
            beginDone?.Invoke( this);
            // Cleared after invoking, so a later PresentDone cannot fire the begin callback again.
            beginDone = null;

            StartActivity();
        }
        
        /// <summary>
        /// Runs after the begin callback, once presentation is complete.
        /// </summary>
        protected virtual void StartActivity() { }

        private void Present([CanBeNull] IActivityPresentationProperties properties = null)
        {
            // Fallback when a subclass leaves no presenter: begin completes immediately.
            if (presenter == null)
            {
                BeginDone();
                return;
            }

            var activityProperties = ActivityPresentationProperties( properties);
            DoPresent( activityProperties);
        }
        
        /// <summary>
        /// Hook for subclasses to substitute or build presentation properties; by default they pass
        /// through unchanged.
        /// </summary>
        protected virtual IActivityPresentationProperties ActivityPresentationProperties( [CanBeNull] IActivityPresentationProperties properties = null)
        {
            return properties;
        }
        
        protected virtual void DoPresent([CanBeNull] IActivityPresentationProperties properties = null)
        {
            presenter.Present( properties, PresentDone);
        }
        
        protected virtual void PresentDone( ActivityPresenter presenter)
        {
            BeginDone();
        }
        
        private void Dismiss()
        {
            if (presenter == null)
            {
                EndDone();
                return;
            }
            
            DoDismiss();
        }

        protected virtual void DoDismiss()
        {
            presenter.Dismiss( DismissDone);
        }
        
        protected virtual void DismissDone( ActivityPresenter presenter)
        {
            EndDone();
        }

        /// <summary>
        /// Raises onFinished, which ActivityGroup routes to its ActivityFinished.
        /// </summary>
        protected virtual void Finish()
        {
            onFinished?.Invoke( this);
        }
        
        /// <summary>
        /// Example: with a presenter whose presentation transitions instantly, Dismiss already
        /// reaches EndDone and invokes done; DoEnd then finds endDone null and does nothing.
        /// </summary>
        public void End( [CanBeNull] Action<Activity> done)
        {
            endDone = done;
            EndActivity();
            Dismiss();
            DoEnd();
        }
        
        protected virtual void EndActivity() { }

        protected virtual void DoEnd()
        {
            EndDone();
        }
        
        protected virtual void EndDone()
        {
            // cleared so the end callback fires once per End
            var done = endDone;
            endDone = null;
            done?.Invoke( this);
        }

        /// <summary>
        /// When this returns true, ActivityGroup drops the activity from its list of known
        /// activities.
        /// </summary>
        public virtual bool ShouldDestroyOnEnd()
        {
            return false;
        }

        public delegate void OnFinished( Activity activity);
    }
}
