/*
 * Marks a rule indicator as active or dimmed through a CanvasGroup's alpha and a background
 * Image's colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

public class PolyRulesTaskStimulusViewRuleIndicator : MonoBehaviour, TaskPattern.ITaskViewElements
{
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] Image backgroundImage;

    /// <summary>
    /// When active, alpha is 1 and the background is red if inverse (the default) or green
    /// otherwise. When inactive, alpha is 0.4 and the background is clear whatever inverse is. Both
    /// serialized fields must be assigned.
    /// </summary>
    public void SetIndicatorActive(bool active, bool inverse = true) {
        if (active) {
            canvasGroup.alpha = 1f;
            backgroundImage.color = inverse ? new Color(0.8f, 0.1f, 0.1f) : new Color(0.1f, 0.8f, 0.3f);
        }
        else {
            canvasGroup.alpha = 0.4f;
            backgroundImage.color = Color.clear;
        }
    }
}
