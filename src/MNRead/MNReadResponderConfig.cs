/*
 * Responder settings that add a timing config; its trialTimeoutTime sets the responder's timeout.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadResponderConfig : GeneralTaskResponderConfig
    {
        public MNReadNewTimingConfig timingConfig;
    }
}
