/*
 * Base for an object that drives tasks through two callbacks, one for begin and one for
 * completion. Begin stores both callbacks, then calls the BuildTasks, PrepareBegin and DoBegin
 * hooks in that order. The default hooks do nothing and report that nothing started, so the begin
 * callback fires at once. Cancel and End fire the completion callback themselves only when their
 * subclass hook returns false. Each callback is cleared before it runs, so it fires at most once
 * per Begin.
 */
using System;
using RALNOFEN.Utility;
using UnityEngine;

namespace TaskPattern
{
    //simple wrapper class that controls multiple tasks. 
    public class GeneralTaskController : ITaskController
    {
        public ITaskControllerConfig Config { get; protected set; }

        protected Action<ITaskController> _controllerDone;
        protected Action<ITaskController> _beginDone;

        public virtual ITaskController Configure(ITaskControllerConfig controllerConfig)
        {
            Config = controllerConfig;
            return this;
        }

        protected virtual void BuildTasks()
        {
        }

        public void Begin(Action<ITaskController> controllerDone, Action<ITaskController> beginDone = null)
        {
            _controllerDone = controllerDone;
            // The begin callback is optional; BeginDone does nothing when it is null.
            _beginDone = beginDone;

            BuildTasks();
            PrepareBegin();
            var completed = DoBegin();
            
            // If DoBegin reports that nothing started, the begin callback fires synchronously
            // here. Otherwise the subclass must call BeginDone itself later.
            if(completed == false)
            {
                BeginDone();
                return;
            }
        }
        
        protected virtual void PrepareBegin()
        {
        }

        // return true if task started
        protected virtual bool DoBegin()
        {
            return false;
        }

        protected void BeginDone()
        {
            // Clearing the callback before invoking it makes a repeated or re-entrant call a
            // no-op.
            var done = _beginDone;
            _beginDone = null;
            if (done == null) { return; }
            
            done(this);
        }

        protected virtual void TaskDone(ITask task)
        {
        }

        // cancel the session after the current trial
        public void Cancel()
        {
            // A false result means the subclass did not handle cancellation, so the controller
            // finishes immediately.
            var cancelled = DoCancel();
            if (cancelled == false)
            {
                ControllerDone();
            }
        }
        
        // return true if cancel is implemented and successful.
        protected virtual bool DoCancel()
        {
            return false;
        }

        // Finish the session.
        public void End()
        {
            // As with Cancel, a false result ends the controller at once through ControllerDone.
            var ended = DoEnd();
            if (ended == false)
            {
                ControllerDone();
            }
        }

        // return true if end is implemented.
        protected virtual bool DoEnd()
        {
            return false;
        }

        protected void ControllerDone()
        {
            // The callback is cleared before it is invoked, so calling Cancel and End together, or
            // calling either before Begin, invokes it at most once.
            var done = _controllerDone;
            _controllerDone = null;
            if (done == null) { return; }
            
            done(this);
        }
    }
}
