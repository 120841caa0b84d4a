/*
 * Displays one progression step. Setup stores the presentation id and shows it as the label text.
 * SetState toggles the completed and selected visuals independently, so both can show at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressionStepWidget : MonoBehaviour
{
    [SerializeField]
    private GameObject completedVisual;
    [SerializeField]
    private GameObject selectedVisual;

    [SerializeField]
    private TextMeshProUGUI label;

    public string PresentationId { get; private set; }

    public void Setup(string presentationId)
    {
        PresentationId = presentationId;
        label.text = presentationId;
    }

    public void SetState(bool completed, bool selected)
    {
        completedVisual.SetActive(completed);
        selectedVisual.SetActive(selected);
    }
}
