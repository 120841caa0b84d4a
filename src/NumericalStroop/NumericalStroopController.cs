/*
 * Runs the engine referenced by the view elements and reports completion once. Begin stores the
 * done callback and starts the engine with EngineDone, which calls End. End invokes the callback
 * and clears it, so any later call to End does nothing until Begin runs again.
 */
using RALNOFEN.Scripting;
using UnityEngine;
using System;

namespace NumericalStroop
{
    public class NumericalStroopController
    {
        NumericalStroopControllerConfig _config;

        private Action _controllerDone;

        public NumericalStroopController(NumericalStroopControllerConfig config)
        {
            _config = config;
        }

        #region Start & End
        public void Begin(Action controllerDone)
        {
            // A second Begin before End replaces the stored callback, so only the latest one is
            // invoked.
            _controllerDone = controllerDone;
            _config.viewElements.tempTaskEngine.PARTStart(EngineDone);
        }

        void EngineDone()
        {
            End();
        }

        public void End()
        {
            _controllerDone?.Invoke();
            _controllerDone = null;
        }
        #endregion
    }
}
