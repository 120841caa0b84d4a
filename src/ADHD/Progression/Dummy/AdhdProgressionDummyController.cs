/*
 * A task controller that ends itself. Begin stores the completion callback, reports through
 * beginDone that it has started, and then calls End one frame later from a UniTask that is not
 * awaited. Cancel and End both report completion through ControllerDone.
 */
using System;
using TaskPattern;
using Cysharp.Threading.Tasks;

namespace ADHD.Progression.Dummy
{
    public class AdhdProgressionDummyTaskConfig : ITaskConfig
    {

    }

    public class AdhdProgressionDummyTaskController : ITaskController
    {
        /// <summary>
        /// Set by Begin and cleared by ControllerDone, so this field is non-null only while a run
        /// is still waiting to be reported.
        /// </summary>
        private Action<ITaskController> _controllerDone;

        public ITaskController Configure(ITaskControllerConfig controllerConfig)
        {
            return this;
        }

        public void Begin(Action<ITaskController> controllerDone, Action<ITaskController> beginDone = null)
        {
            this._controllerDone = controllerDone;
            
            // Begin is needed to be called to
            // clear the StimHostC's loading-screen,
            // if not, the game will constantly be on loading screen
            beginDone?.Invoke(this);

            // End after waiting one frame
            EndAfterOneFrame().Forget();
        }

        private async UniTask EndAfterOneFrame()
        {
            // Yield waits until a later frame, so End runs after Begin has returned rather than
            // inside it.
            await UniTask.Yield();
            End();
        }

        public void Cancel()
        {
            ControllerDone();
        }

        public void End()
        {
            ControllerDone();
        }

        protected void ControllerDone()
        {
            // The callback is copied and the field is nulled before the invoke. A second End or
            // Cancel, or one made from inside the callback, then finds null and reports nothing,
            // so each Begin reports completion at most once.
            System.Action<ITaskController> ttc = this._controllerDone;
            _controllerDone = null;
            if (ttc != null)
            {
                ttc.Invoke(this);
            }
        }
    }

}
