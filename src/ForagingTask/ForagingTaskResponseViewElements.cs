/*
 * Adds nothing to the general response view elements beyond giving them a foraging type.
 */
using Stimuli.Response;
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ForagingTask
{
    public class ForagingTaskResponseViewElements : GeneralTaskResponseViewElements
    {

    }
}
