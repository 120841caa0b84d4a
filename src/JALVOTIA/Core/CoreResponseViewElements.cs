/*
 * Core response view elements; adds nothing to the general response view elements.
 */
using UnityEngine;
using TaskPattern;
using CoreTP;

namespace JALVOTIA.Core {
    public class CoreResponseViewElements : GeneralTaskResponseViewElements, ICoreResponseViewElements {
    }
}
