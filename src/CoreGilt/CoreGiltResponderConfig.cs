using JALVOTIA.Core;
using UMI.Core;
using UnityEngine;
using LeTai.Asset.TranslucentImage;
using MoreMountains.Feedbacks;

namespace CoreGilt
{
    // This class is the concrete implementation of ITaskTrialResponder.
    // This class is used when TaskPattern is converted to Json.
    // Read the corresponding responder class for the usage of these variables
    public class CoreGiltResponderConfig : TaskPattern.GeneralTaskResponderConfig {
        // Put all parameters needed for your responder here
        public CoreGiltTimingConfig timingConfig;
    }

}
