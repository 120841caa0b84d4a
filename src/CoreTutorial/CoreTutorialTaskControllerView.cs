/*
 * Controller view with no behavior of its own; _elements casts Elements to the tutorial controller
 * elements and is null for other types.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;
using EFMat;
using TMPro;

namespace CoreTutorial
{
    public class CoreTutorialTaskControllerView : GeneralTaskView
    {
        private CoreTutorialTaskControllerViewElements _elements { get { return Elements as CoreTutorialTaskControllerViewElements; } }
    }
}
