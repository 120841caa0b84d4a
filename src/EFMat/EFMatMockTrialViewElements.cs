/*
 * Scene references that EFMatMockTrialView shows, hides and listens to.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMat
{
public class EFMatMockTrialViewElements : MonoBehaviour, ITaskViewElements
{
    /// <summary>
    /// Turned on when the view is presented and off when dismissed; null skips this.
    /// </summary>
    public Transform container;
    public Button continueButton;
}
}
