using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using Stimuli;
using UnityEngine;

namespace NumericalStroop
{
    /// <summary>
    /// The panel of a numerical Stroop stage: hands the stage to the engine of its view elements
    /// and runs the controller; the battery goes on when the controller is done.
    /// </summary>
    public class NumericalStroopTaskModePanel : ModePanel
    {
        [SerializeField] private NumericalStroopControllerViewElements viewElements;

        private NumericalStroopController controller;

        public void BeginTask(NumericalStroopTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            viewElements.tempTaskEngine.Configure(stageInfo, scriptContext);
            controller = new NumericalStroopController(new NumericalStroopControllerConfig
            {
                viewElements = viewElements,
                baseStageInfo = stageInfo,
                scriptContext = scriptContext
            });
            controller.Begin(() =>
            {
                controller = null;
                BatteryManager.AdvanceBatteryStage();
            });
        }

        public override void FocusAcquired()
        {
        }

        public override void FocusLost()
        {
        }
    }
}
