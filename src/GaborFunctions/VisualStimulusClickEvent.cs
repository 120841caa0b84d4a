/*
 * Binds the generic click component channel to VisualStimulus and adds no members of its own.
 */
using RALNOFEN.MonoUtility.Interaction;
using UnityEngine.EventSystems;

namespace GaborFunctions
{
    public class VisualStimulusClickEvent : ClickComponentChannel<VisualStimulus>
    {
    }
}
