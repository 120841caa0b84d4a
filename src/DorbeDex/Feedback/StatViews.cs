using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Feedback {
    /// <summary>
    /// One stat of a results row: its title and value, and the look (variant) of the item counted,
    /// one of its variant objects shown at a time.
    /// </summary>
    public class StatItemView : MonoBehaviour {
        [SerializeField] protected TextMeshProUGUI titleText;
        [SerializeField] protected TextMeshProUGUI valueText;
        [SerializeField] protected GameObject[] variants;

        public void SetStatTitle(string title) {
            titleText.text = title;
        }

        public virtual void SetStatValue(string value) {
            valueText.text = value;
        }

        /// <summary>Shows the variant at the index and hides the others; an index past them shows none.</summary>
        public void ShowVariant(int variant) {
            for (int i = 0; i < variants.Length; i++) {
                if (variants[i] != null) variants[i].SetActive(i == variant);
            }
        }
    }

    /// <summary>A stat whose value is a number, shown with at most the given decimals.</summary>
    public class StatItemFloatView : StatItemView {
        [SerializeField] private int decimals = 1;

        public override void SetStatValue(string value) {
            valueText.text = float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float number)
                ? System.Math.Round(number, decimals).ToString(System.Globalization.CultureInfo.InvariantCulture)
                : value;
        }
    }

    /// <summary>
    /// A score's history over the sessions as a bar graph: one bar a session, as high as its share
    /// of the best score, the current session's bar highlighted.
    /// </summary>
    public class StatGraphView : MonoBehaviour {
        [SerializeField] private RectTransform barContainer;
        [SerializeField] private Image barPrefab;
        [SerializeField] private Color barColor = Color.white;
        [SerializeField] private Color currentBarColor = Color.green;

        public void DrawGraphInt(int[] scores, int currentSession) {
            foreach (Transform bar in barContainer.Cast<Transform>().ToList()) {
                Destroy(bar.gameObject);
            }
            int best = Mathf.Max(1, scores.Length == 0 ? 1 : scores.Max());
            for (int i = 0; i < scores.Length; i++) {
                Image bar = Instantiate(barPrefab, barContainer);
                bar.gameObject.SetActive(true);
                bar.transform.localScale = new Vector3(1f, (float)scores[i] / best, 1f);
                bar.color = i == currentSession ? currentBarColor : barColor;
            }
        }
    }
}
