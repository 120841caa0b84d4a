/*
 * Keeps the activities found on direct child GameObjects and decides which of them run. Awake
 * collects the children; Start can begin the Activity on the group's own GameObject and a
 * configured start activity. BeginActivity gives an activity the group GameObject's Activity as
 * flow and state delegate where that Activity implements those interfaces, ends other
 * non-persistent active ones, records it as active and current, and begins it with the group's
 * BeginDone hook. Activities can be looked up by GameObject name, id, index or type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace ActivityUx
{
    public class ActivityGroup : MonoBehaviour
    {
        [SerializeField]
        protected   List<Activity>          activities;
        [SerializeField]
        protected   List<Activity>          activeActivities;
        
        /// <summary>
        /// The most recently begun activity; cleared when it is ended or by EndAll.
        /// </summary>
        private     Activity                  currentActivity;
        
        public delegate void OnActivityFinished( Activity activity);
        public event OnActivityFinished         onActivityFinished;

        public bool         runOnStart  = false;
        public Activity     startActivity;
        /// <summary>
        /// When set, Start begins the Activity on this GameObject with no properties or callbacks.
        /// </summary>
        public bool         autoRunParent;

        void Awake()
        {
            // Collecting children in Awake fills the list before this group's Start tries to begin
            // anything.
            Init();
        }

        void Start()
        {
            BeginParent();
            BeginRunOnStart();
        }
        
        public void Init()
        {
            AddChildActivities();
        }

        private void BeginParent()
        {
            if (!autoRunParent)
            {
                return;
            }

            Activity activity = GetComponent<Activity>();
            if (activity != null)
            {
                activity.Begin(null, null, null);

            }
        }

        private void BeginRunOnStart()
        {
            if (!runOnStart)
            {
                return;
            }

            // Unity's bool conversion is false for an unassigned or destroyed startActivity, so
            // nothing begins.
            if (!startActivity)
            {
                return;
            }
            
            BeginActivity(startActivity, null, null);
        }

        public Activity BeginActivityNamed( string activityName, 
            [CanBeNull] IActivityProperties properties, 
            [CanBeNull] Action<Activity>    done,
            bool endCurrent = true)
        {
            return BeginActivity( ActivityNamed( activityName), properties, done, endCurrent);
        }
        
        public Activity BeginActivityWithId( string    activityId,
            [CanBeNull] IActivityProperties properties, 
            [CanBeNull] Action<Activity>    done,
            bool endCurrent = true)
        {
            return BeginActivity( ActivityWithId( activityId), properties, done, endCurrent);
        }

        public Activity BeginActivity( 
            Activity                        activity,
            [CanBeNull] IActivityProperties properties, 
            [CanBeNull] Action<Activity>    done,
            bool endCurrent = true
        )
        {
            // Returns null with no side effects for a null activity or one already active, so
            // beginning the same activity twice does nothing.
            if (activity == null) { return null; }
            if (activeActivities != null && activeActivities.Contains( activity)) { return null; }
            
            AutoAssignDelegates( activity);
            
            // The new activity is excluded and persistent ones survive; e.g. with A (persistent)
            // and B active, beginning C ends only B, leaving A and C active.
            if (endCurrent)
            {
                EndNonPersistentActivities( activity);
            }
            
            if (activeActivities == null) { activeActivities = new List<Activity>(); }
            activeActivities.Add( activity);
            currentActivity = activity;
            // Routes the activity's onFinished event to ActivityFinished.
            currentActivity.onFinished += ActivityFinished;

            // Done before Begin, so Activity.Begin finds a group and calls its Init; an activity
            // that already has a group keeps it.
            AssignActivityGroup( activity);
            currentActivity.Begin( properties, BeginDone, null);
            
            return currentActivity;
        }

        protected virtual void AutoAssignDelegates( Activity activity)
        {
            // Only the Activity on the group's own GameObject can become a delegate; without one,
            // the child's delegates stay as they are.
            Activity act = GetComponent<Activity>();
            if (act == null)
            {
                return;
            }
            
            if (act is IActivityFlowDelegate)
            {
                activity.flowDelegate           = act as IActivityFlowDelegate;
            }
            if (act is IActivityStateDelegate )
            {
                activity.stateDelegate          = act as IActivityStateDelegate;
            }
        }
        
        private void AssignActivityGroup( Activity activity)
        {
            if (activity.activityGroup != null)
                return;
            
            // An activity that carries its own ActivityGroup is its own group; otherwise this
            // group takes it.
            ActivityGroup activityGroup = activity.gameObject.GetComponent<ActivityGroup>();
            if (activityGroup == null)
            {
                activityGroup = this;
            }

            activity.activityGroup = activityGroup;
        }

        protected virtual void BeginDone( Activity activity) { }

        private void EndNonPersistentActivities( Activity exceptActivity)
        {
            if (activeActivities == null)
            {
                return;
            }
            
            // Activities are collected first because EndActivity removes from activeActivities,
            // and removing inside the foreach would throw InvalidOperationException.
            List<Activity> endedActivities = new List<Activity>();

            foreach (Activity activity in activeActivities)
            {
                if (exceptActivity == activity)
                    continue;
                
                if (activity.isPersistent)
                    continue;
                
                endedActivities.Add( activity);
            }
            
            foreach (Activity activity in endedActivities)
            {
                EndActivity( activity);
            }
        }
        
        public void FinishActivity( Activity activity)
        {
            
        }
        
        public virtual void ActivityFinished( Activity activity)
        {
            if (activity == null)
                return;
        }

        public void EndAll()
        {
            if (activeActivities == null)
                return;
            
            // Each activity is ended with no callback, so EndDone is not invoked and
            // ShouldDestroyOnEnd is not checked; the list is cleared in one step afterwards.
            foreach (Activity activity in activeActivities)
            {
                activity.End( null);
            }

            activeActivities.Clear();
            currentActivity = null;
        }

        public void EndActivity( Activity activity)
        {
            if (activity == null)
                return;
            
            // Passing EndDone gives subclasses a hook for when the activity reports its end.
            activity.End( EndDone);
            activeActivities.Remove( activity);

            if (activity == currentActivity)
            {
                currentActivity = null;
            }
            
            // This only removes it from the known list; nothing here destroys the GameObject.
            if (activity.ShouldDestroyOnEnd())
            {
                activities.Remove( activity);
            }
        }
        
        protected virtual void EndDone( Activity activity) { }

        /// <summary>
        /// Null and disabled activities are ignored. With unique set, a duplicate keeps its first
        /// index; without it the same activity is added again and its index moves to the new last
        /// slot.
        /// </summary>
        public void AddActivity( Activity activity, bool unique = true)
        {
            if (activities == null)
            {
                activities = new List<Activity>();
            }

            if (activity == null)
            {
               return;
            }

            if (!activity.isEnabled)
            {
                return;
            }
            
            if (unique)
            {
                if (!activities.Contains( activity))
                {
                    activities.Add( activity);
                    // The index is the list position at insertion; e.g. the third child added gets
                    // 2.
                    activity.index = activities.Count - 1;
                }            
                
                return;
            }

            activities.Add( activity);
            activity.index = activities.Count - 1;
        }

        private void AddChildActivities()
        {
            if (activities == null)
            {
                activities = new List<Activity>();
            }
            
            // Iterating a Transform visits only direct children; a child without an Activity gives
            // null, which AddActivity skips.
            foreach (Transform childTrans in transform)
            {
                GameObject childObj = childTrans.gameObject;

                Activity childActivity = childObj.GetComponent<Activity>();
                AddActivity( childActivity);
            }
        }

        public Activity ActivityNamed( string activityName)
        {
            Activity activity = null;
            foreach (Activity testActivity in activities)
            {
                // Compares with the Unity object name, that is the GameObject's name; the first
                // match wins, and no match returns null.
                if (activityName == testActivity.name)
                {
                    activity = testActivity;
                    break;
                }
            }

            return activity;
        }
        
        public Activity ActivityWithId( string activityId)
        {
            Activity activity = null;
            foreach (Activity testActivity in activities)
            {
                if (activityId == testActivity.id)
                {
                    activity = testActivity;
                    break;
                }
            }

            return activity;
        }

        public Activity ActivityAtIndex( int index)
        {
            // Null, negative or out-of-range requests return null instead of throwing.
            if (activities == null)
            {
                return null;
            }

            if (index < 0)
            {
                return null;
            }
            
            if (index >= activities.Count)
            {
                return null;
            }

            return activities[index];
        }
        
        public T ActivityOfType<T>()
        {
            Activity activity = null;
            foreach (Activity testActivity in activities)
            {
                if (testActivity is T)
                {
                    activity = testActivity;
                    break;
                }
            }

            // With no match the null is cast to T, which gives null for reference types.
            return (T) (object) activity;
        }

        public void OnDestroy()
        {
            RemoveListeners();
        }
        
        protected void RemoveListeners()
        {
            if (onActivityFinished != null)
            {
                // Unsubscribes every handler of onActivityFinished when the group is destroyed.
                foreach ( Delegate del in onActivityFinished.GetInvocationList())
                {
                    onActivityFinished -= (OnActivityFinished) del;
                }
            }
        }
    }
}
