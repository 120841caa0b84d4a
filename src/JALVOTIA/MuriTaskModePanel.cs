/*
 * Adds hub awareness to the core panel: a confirmed quit goes to a routed controller's HandleQuit
 * while routing is active, and to the base quit otherwise.
 */
using JALVOTIA.Core;
using Stimuli;

namespace JALVOTIA{
    public class MuriTaskModePanel: CoreTaskModePanel{

        protected bool IsHubManaged(){
            return baseStageInfo is NewMuriHubTaskStageInfo;
        }

        /// <summary>
        /// Returns null by default; subclasses supply the config.
        /// </summary>
        protected virtual ICoreTaskConfig CreateHubManagedTaskConfig(){
            return null;
        }

        private bool RouteQuit(){
            var routed = _controller as NewMuriHub.MuriRoutedController;
            if (routed == null) return false;
            bool was = routed.IsRouted();
            if(was) 
                routed.HandleQuit();
            return  was;
        }

        protected override void OnConfirmedQuit(){
            if (RouteQuit()){
                return; 
            }
            base.OnConfirmedQuit();

        }
    }
}
