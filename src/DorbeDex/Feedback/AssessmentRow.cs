/*
 * Fills one feedback row: a section label, a collected-count stat and a score stat, each given its
 * value and title text, plus an optional score-history graph. The graph, if assigned, is shown and
 * drawn only when a history is given and currentSession is not -1; otherwise it is hidden. Last,
 * the collected stat switches to the requested variant, zero by default.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Feedback
{
    public class AssessmentRow : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI sectionLabel;
        [SerializeField] private StatItemView collectedItem;
        [SerializeField] private StatItemFloatView scoreItem;
        [SerializeField] private StatGraphView graphView;

        public void Init(
            string sectionLabelText,
            string collectedLabelText,
            string scoreLabelText,
            string collectedCount,
            string scoreCount,
            int[] scoreHistory = null,
            int currentSession = -1,
            int collectedItemVariant = 0
        )
        {
            sectionLabel.text = sectionLabelText;
            
            collectedItem.SetStatValue( collectedCount);
            collectedItem.SetStatTitle( collectedLabelText);
            
            scoreItem.SetStatValue( scoreCount);
            scoreItem.SetStatTitle( scoreLabelText);

            if (graphView)
            {
                if (scoreHistory != null && currentSession != -1)
                {
                    graphView.gameObject.SetActive(true);
                    graphView.DrawGraphInt(scoreHistory, currentSession);
                }
                else
                {
                    graphView.gameObject.SetActive(false);
                }
            }
            
            collectedItem.ShowVariant(collectedItemVariant);
        }
    }
}
