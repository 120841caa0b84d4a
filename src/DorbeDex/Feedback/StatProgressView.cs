/*
 * Shows progress with two labels printing min and max, and a slider that spans 0 to max with its
 * value set to min. For example, Init(3, 10) places it at 3 of 10, and any unassigned reference is
 * skipped.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Feedback {
  public class StatProgressView : MonoBehaviour {
    [SerializeField] private Slider slider;
    [SerializeField] private TextMeshProUGUI minText;
    [SerializeField] private TextMeshProUGUI maxText;

    public void Init(int min, int max) {
      if (minText) {
        minText.text = min.ToString();
      }

      if (maxText) {
        maxText.text = max.ToString();
      }

      if (slider) {
        slider.minValue = 0f;
        slider.maxValue = max;
        slider.value = min;
      }
    }
  }
}
