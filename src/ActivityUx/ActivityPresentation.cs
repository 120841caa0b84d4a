/*
 * Handles the visible side of an activity. Setup stores the presentation properties, works out
 * transition properties, shows the elements GameObject and runs the spawn and listener hooks.
 * TransIn and TransOut run transition hooks that by default finish at once, and TransOut's
 * completion tears the presentation down before reporting back. Each completion callback is
 * invoked once and then cleared.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace ActivityUx
{
    public class ActivityPresentation : MonoBehaviour
    {
        public ActivityPresentationElements elements;
        public IActivityDelegate   activityDelegate;

        protected   IActivityPresentationProperties     presentationProperties;
        protected   ITransitionProperties               transitionProperties;
        
        protected   Action<ActivityPresentation>    transInDone;
        protected   Action<ActivityPresentation>    transOutDone;
        
        public T Elements<T>()
        {
            return (T)(object) elements;
        }
        
        public T ActivityDelegate<T>()
        {
            return (T)(object) activityDelegate;
        }
        
        protected T PresentationProperties<T>()
        {
            return (T)(object) presentationProperties;
        }
        
        protected T TransitionProperties<T>()
        {
            return (T)(object) transitionProperties;
        }

        public virtual void Setup( 
            [CanBeNull] IActivityPresentationProperties presentationProperties)
        {
            // Null properties are stored as well, while transitionProperties then keeps its
            // earlier value.
            this.presentationProperties = presentationProperties;

            if (presentationProperties != null)
            {
                // check if presentation properties are actually the transition properties
                if (presentationProperties is ITransitionProperties)
                {
                    transitionProperties = presentationProperties as ITransitionProperties;
                }
                else
                {
                    GetTransitionPropertiesFromPresentationProperties(presentationProperties);
                }
            }
            
            ActivateElementsGameObject(true);
            SpawnElements();
            AddListeners();
        }
        
        protected virtual void SpawnElements()
        {
            return;
        }
        
        protected virtual void GetTransitionPropertiesFromPresentationProperties(
            IActivityPresentationProperties presentationProperties)
        {
            // Looks up a public property literally named transitionProperties on the runtime type;
            // a non-null value that does not implement ITransitionProperties sets the field to
            // null through the as cast.
            System.Reflection.PropertyInfo pi = presentationProperties.GetType().GetProperty("transitionProperties");
            if (pi == null)
            {
                return;
            }
            
            object transProps = pi.GetValue(presentationProperties);
            if (transProps != null)
            {
                transitionProperties = transProps as ITransitionProperties;
            }
        }
        
        protected virtual void ActivateElementsGameObject( bool active)
        {
            if (elements == null)
            {
                return;
            }

            elements.gameObject.SetActive( active);
        }
        
        protected virtual void AddListeners()
        {
            return;
        }

        protected virtual void RemoveListeners()
        {
           return;
        }
        
        public virtual void Teardown()
        {
            RemoveListeners();
            ActivateElementsGameObject(false);
        }
        
        public void TransIn([CanBeNull] ITransitionProperties properties, [CanBeNull] Action<ActivityPresentation> done)
        {
            // Explicit properties win; otherwise the ones found in Setup are used.
            // ActivityPresenter always passes null here, so the Setup values apply.
            var transitionProperties = properties != null ? properties : this.transitionProperties;
            
            transInDone = done;
            DoTransIn(transitionProperties);
        }

        /// <summary>
        /// The default finishes at once; an override that animates has to call TransInDone at the
        /// end, or the presenter never reports presentation complete.
        /// </summary>
        protected virtual void DoTransIn([CanBeNull] ITransitionProperties properties)
        {
            TransInDone();
        }
        
        protected virtual void TransInDone()
        {
            transInDone?.Invoke( this);
            transInDone = null;
        }

        public virtual void CancelTransIn()
        {
            
        }

        public virtual void TransOut([CanBeNull] ITransitionProperties properties, [CanBeNull] Action<ActivityPresentation> done)
        {
            var transitionProperties = properties != null ? properties : this.transitionProperties;

            transOutDone = done;
            DoTransOut( transitionProperties);
        }

        protected virtual void DoTransOut([CanBeNull] ITransitionProperties properties)
        {
            TransOutDone();
        }
        
        protected virtual void TransOutDone()
        {
            // Teardown runs before the callback, so listeners are removed and elements hidden by
            // the time the presenter's dismiss completes.
            Teardown();
            
            transOutDone?.Invoke( this);
            transOutDone = null;
        }
    }
}
