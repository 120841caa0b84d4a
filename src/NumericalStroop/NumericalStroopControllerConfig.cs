/*
 * Settings handed to the controller: view elements, base stage info, a runtime context and a
 * study-mode flag; NumericalStroopController reads only viewElements.
 */
using UnityEngine;
using Stimuli;
using RALNOFEN.Scripting;

namespace NumericalStroop
{
    public class NumericalStroopControllerConfig
    {
        public NumericalStroopControllerViewElements viewElements;
        public NumericalStroopTaskStageInfo baseStageInfo;
        public GlobalRuntimeContext scriptContext;
        public bool studyMode;
    }
}
