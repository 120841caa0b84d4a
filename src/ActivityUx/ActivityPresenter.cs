/*
 * Sits between an activity and its presentation. Present stores the callback and runs Init,
 * InitDependencies and Setup, which activates and sets up the presentation, then transitions it
 * in; with no presentation it logs a warning and completes at once. Dismiss first cancels any
 * pending presentation, then transitions out or completes at once.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace ActivityUx
{
    public class ActivityPresenter : MonoBehaviour
    {
        [SerializeField]
        public ActivityPresentation             presentation;

        public IActivityDelegate   activityDelegate;

        protected IActivityPresentationProperties presentationProperties;
        protected Action<ActivityPresenter>          presentDone;
        protected Action<ActivityPresenter>          dismissDone;

        protected T PresentationProperties<T>()
        {
            return (T)(object) presentationProperties;
        }
        
        public virtual void Init([CanBeNull] IActivityPresentationProperties properties)
        {
            // Null keeps the properties set earlier.
            if (properties != null)
            {
                presentationProperties = properties;
            }
        }
        
        public virtual void InitDependencies() { }

        public virtual void Setup([CanBeNull] IActivityPresentationProperties properties)
        {
            if (presentation == null)
            {
                return;
            }
            
            presentation.gameObject.SetActive( true);
            // Passes on the activity that Activity.GetPresenter assigned.
            presentation.activityDelegate   = activityDelegate;
            presentation.Setup( properties);
        }

        public void Present( [CanBeNull] IActivityPresentationProperties properties, [CanBeNull] Action<ActivityPresenter> done)
        {
            presentDone = done;
            Init(properties);
            InitDependencies();
            Setup( properties);
            SetPresentation();
            
            if (presentation == null)
            {
                Debug.LogWarning( $"[ActivityPresenter - {name}] Present - no presenter set\n");
                PresentDone(null);
                return;
            }
            else
            {
                DoPresent();
            }
        }

        protected virtual void SetPresentation()
        {
            return;
        }

        protected virtual void DoPresent()
        {
            // Null transition properties make the presentation use those it derived in Setup.
            presentation.TransIn( null, PresentDone);
        }
        
        protected virtual void PresentDone( ActivityPresentation presentation)
        {
            presentDone?.Invoke( this);
            presentDone = null;
        }

        public void Dismiss( [CanBeNull] Action<ActivityPresenter> done)
        {
            // Cancelling first drops presentDone, so a Present that has not finished never reports
            // after dismissal starts, and the presentation's transition in is cancelled.
            CancelPresent();
            
            dismissDone = done;
            if (presentation == null)
            {
                DismissDone(null);
                return;
            }
            DoDismiss();
        }

        protected virtual void DoDismiss()
        {
            presentation.TransOut(null, DismissDone);
        }
        
        protected virtual void DismissDone( ActivityPresentation presentation)
        {
            dismissDone?.Invoke( this);
            dismissDone = null;
        }
        
        protected virtual void CancelPresent()
        {
            if (presentation != null)
            {
                presentation.CancelTransIn();
            }
            
            presentDone = null;
        }
    }
}
