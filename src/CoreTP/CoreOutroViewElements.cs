/*
 * Outro view elements that add no members to the CoreTroActivityViewElements base.
 */
using MuriMulti;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTP
{
    public class CoreOutroViewElements : CoreTroActivityViewElements, ICoreViewElements, ITaskViewElements
    {
    }
}
