/*
 * Base panel that runs a core task controller for one battery stage. It then moves the battery on,
 * or aborts it if the user quit. BeginTask stores the stage info and script context and clears the
 * abort flag. It then builds logging metadata and creates, configures and starts the controller.
 * The controller's completion callback and a confirmed quit both end in FinishTask. The abort flag
 * decides which battery call is made there. Subclasses supply the controller and task config.
 */
using RALNOFEN.UI.Panels;
using UnityEngine;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using Stimuli;
using EFMat;
using UnityEngine.SceneManagement;
using TaskPattern;
using RALNOFEN.UI.Panels.Utility;

using Study;

namespace JALVOTIA.Core{    
    public class CoreTaskModePanel : ModePanel {
        [SerializeField] protected CoreTaskControllerViewElements ControllerViewElements;
        [SerializeField] protected QuitPanelViewElements quitPanelViewElements;

        protected EFMat.QuitPanel _quitPanel;
        protected bool _isAborting = false;

        protected GeneralBatteryStageInfo baseStageInfo;
        protected GlobalRuntimeContext scriptContext;
        protected ICoreTaskLoggingMeta _loggingMeta;

        protected ICoreTaskController _controller;
        protected bool _partHasBegun = false;

        protected void BeginCoreTask(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) {

            // CreateController and CreateTaskConfig return null in this class, so a subclass must
            // override them, or Configure here is called on null.
            _controller = CreateController ().Configure (ConfigureControllerConfig(CreateControllerConfig())) as ICoreTaskController;
            _controller.Begin (ControllerDone, null);
        
            ShowQuitPanel ();
        }

        /// <summary>
        /// Subclasses return their task controller; the result is configured and begun in
        /// BeginCoreTask.
        /// </summary>
        protected virtual ICoreTaskController CreateController() { return null; }
        protected virtual ICoreTaskControllerConfig CreateControllerConfig() {
            return new CoreTaskControllerConfig();
        }
        protected virtual ICoreTaskControllerConfig ConfigureControllerConfig(ICoreTaskControllerConfig config) {
            config.ViewElements = ControllerViewElements;
            config.TaskConfig = CreateTaskConfig();
            return config;
        }

        protected virtual ICoreTaskConfig CreateTaskConfig() {
            return null;
        }

        protected virtual void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) {

            // The stage info and script context are stored serialized, so the logged values are
            // snapshots taken when the task begins.
            _loggingMeta = new PartLoggingMeta () {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize ()
            };
        }

        public void BeginTask (GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) {
            this.baseStageInfo = baseStageInfo;
            this.scriptContext = scriptContext;
            // The flag is cleared on each new begin, so a quit from an earlier run does not abort
            // this one.
            _isAborting = false;

            DoBeginTask (baseStageInfo, scriptContext);
        }

        protected virtual void DoBeginTask (GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) {

            SetLoggingMeta (baseStageInfo, scriptContext);

            BeginCoreTask (baseStageInfo, scriptContext);

            ShowQuitPanel ();
        }

        /// <summary>
        /// Called by the controller when its tasks finish; with no quit, this advances the battery
        /// to the next stage.
        /// </summary>
        protected virtual void ControllerDone (ITaskController controller) {
            FinishTask ();
        }

        protected virtual void ShowQuitPanel () {
            if (!CanQuit()) return;
            
            // The quit panel is created lazily, only once, and only when CanQuit allows it.
            if (_quitPanel == null) {
                _quitPanel = new EFMat.QuitPanel ();
            }
        }

        protected virtual void OnConfirmedQuit () {
            // The flag must be set before FinishTask, because FinishTask reads it to choose
            // between aborting and advancing.
            _isAborting = true;
            FinishTask ();
        }

        protected virtual bool IsStudyMode() {
            return true;
        }

        protected virtual bool CanQuit() {
            return true;
        }

        protected virtual void FinishTask () {
            if (_isAborting) {
                BatteryManager.AbortBattery (true);
            } else {
                BatteryManager.AdvanceBatteryStage ();
            }
        }

        public override void FocusAcquired() {
        }

        public override void FocusLost() {
        }
    }
}
