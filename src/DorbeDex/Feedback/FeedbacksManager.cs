using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorbeDex.Feedback {
    /// <summary>
    /// A results panel: a row for each result shown, the progress through the stages, and one
    /// button that closes it.
    /// </summary>
    public class FeedbacksManager : MonoBehaviour {
        [SerializeField] private AssessmentRow rowPrefab;
        [SerializeField] private Transform rowContainer;
        [SerializeField] private StatProgressView progressView;
        [SerializeField] private Button button;

        private readonly List<AssessmentRow> rows = new List<AssessmentRow>();

        public void AddButtonListener(UnityAction listener) {
            button.onClick.AddListener(listener);
        }

        /// <summary>Removes the rows shown before.</summary>
        public void ResetState() {
            foreach (AssessmentRow row in rows) {
                if (row != null) Destroy(row.gameObject);
            }
            rows.Clear();
        }

        public void AddRow(string sectionLabel, string collectedLabel, string scoreLabel, string collectedCount, string scoreCount,
            int[] scoreHistory = null, int currentSession = -1, int collectedItemVariant = 0) {
            AssessmentRow row = Instantiate(rowPrefab, rowContainer);
            row.gameObject.SetActive(true);
            row.Init(sectionLabel, collectedLabel, scoreLabel, collectedCount, scoreCount, scoreHistory, currentSession, collectedItemVariant);
            rows.Add(row);
        }

        public void SetProgress(int stageCount, int maxStageCount) {
            progressView.Init(stageCount, maxStageCount);
        }
    }
}
