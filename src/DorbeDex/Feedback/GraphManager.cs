/*
 * Each DisplayGraph call destroys the previous graph and builds a fresh parent object under
 * graphContainer. It places one text point for each y value, spaced across the container's width
 * and raised in proportion to the largest value.
 */
using TMPro;
using UnityEngine;

namespace DorbeDex.Feedback {
    /// <summary>
    /// Shows one graph of session data at a time: its axis titles and one labelled point a value.
    /// </summary>
    public class GraphManager : MonoBehaviour {
        [SerializeField] private RectTransform graphContainer;
        [SerializeField] private TextMeshProUGUI xAxisTitle;
        [SerializeField] private TextMeshProUGUI yAxisTitle;
        [SerializeField] private TextMeshProUGUI pointPrefab;

        private GameObject currentGraph;

        public void DisplayGraph(float[] yValues, string xTitle, string yTitle, string[] xLabels) {
            DestroyCurrentGraph();
            xAxisTitle.text = xTitle;
            yAxisTitle.text = yTitle;
            currentGraph = new GameObject("Graph");
            currentGraph.transform.SetParent(graphContainer, false);
            // The top is never below 1, which guards the division against all-zero values; for
            // example, values {0.5, 2} give a top of 2, so the points sit at a quarter of the
            // height and at full height.
            float top = Mathf.Max(1f, Mathf.Max(yValues));
            for (int i = 0; i < yValues.Length; i++) {
                TextMeshProUGUI point = Instantiate(pointPrefab, currentGraph.transform);
                point.gameObject.SetActive(true);
                // A label is prefixed only when xLabels has an entry at that index; otherwise the
                // value shows alone.
                point.text = (i < xLabels.Length ? xLabels[i] + ": " : "") + yValues[i];
                // The x position steps by width divided by count: four values in a 400-wide
                // container land at 0, 100, 200 and 300.
                point.rectTransform.anchoredPosition = new Vector2(i * graphContainer.rect.width / Mathf.Max(1, yValues.Length), yValues[i] / top * graphContainer.rect.height);
            }
        }

        public void DestroyCurrentGraph() {
            if (currentGraph != null) {
                Destroy(currentGraph);
                // Clearing the field makes a repeated call do nothing.
                currentGraph = null;
            }
        }
    }
}
