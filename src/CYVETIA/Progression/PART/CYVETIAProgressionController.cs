using System;
using System.Collections.Generic;
using ADHD.Progression.PART;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace CYVETIA.Progression.PART
{
    /// <summary>
    /// The CYVETIA choice of a progression stage's controller: the same progression as the ADHD
    /// one (step menu, feedback, saved progress), on the session and save key the CYVETIA
    /// properties name; its other settings are the ADHD properties' defaults.
    /// </summary>
    public class CYVETIAProgressionController : AdhdProgressionController
    {
        public CYVETIAProgressionController(
            Stimuli.ProgressionSubBatteryStageInfo progressionSubBatteryStageInfo,
            CYVETIAProgressionControllerProperties properties,
            JsonValue progressionSchemeJson,
            List<Stimuli.BatteryStageInfo> stages,
            GlobalRuntimeContext scriptContext,
            Guid serviceProviderContextId)
            : base(progressionSubBatteryStageInfo, AsAdhdProperties(properties), progressionSchemeJson, stages, scriptContext, serviceProviderContextId)
        {
        }

        private static AdhdProgressionControllerProperties AsAdhdProperties(CYVETIAProgressionControllerProperties properties)
        {
            var adhdProperties = new AdhdProgressionControllerProperties
            {
                ProgressionSessionId = properties.ProgressionSessionId,
                ProgressSaveKey = properties.ProgressSaveKey
            };
            adhdProperties.BuildPartialPropertyGroup();
            return adhdProperties;
        }
    }
}
