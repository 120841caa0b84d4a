using UnityEngine;
using UnityEngine.UI;

namespace Cognitive.MatrixReasoning
{
    /// <summary>
    /// An answer slot: a tap selects its answer (by its index among all answer slots), and its
    /// background shows whether it is selected or, after a practice answer, right or wrong.
    /// </summary>
    [RequireComponent(typeof(MatrixImage))]
    public class MatrixReasoningButton : MonoBehaviour
    {
        private static readonly Color normalColor = new Color(.5f, .5f, .5f, 1f);
        private static readonly Color selectedColor = new Color(1f, .71f, .07f, 1f);
        private static readonly Color correctColor = new Color(0f, .7f, 0f, 1f);
        private static readonly Color wrongColor = new Color(.8f, 0f, 0f, 1f);

        private MatrixReasoningEngine engine;

        public int Index { get; private set; } = -1;

        private Image Background => GetComponent<MatrixImage>().background;

        public void SetupButtons(MatrixReasoningEngine engine, int index)
        {
            this.engine = engine;
            Index = index;
            Button button = GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => this.engine.HandleSelection(Index));
        }

        public void UpdateSelection(int selectionIndex)
        {
            Background.color = selectionIndex == Index ? selectedColor : normalColor;
        }

        public void PracticeHighlight(int correctIndex, int wrongIndex)
        {
            Background.color = Index == correctIndex ? correctColor : Index == wrongIndex ? wrongColor : normalColor;
        }
    }
}
