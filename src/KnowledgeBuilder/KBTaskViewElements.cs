using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace KnowledgeBuilder
{
    /// <summary>
    /// The question: its topic, its text and its picture (hidden when it has none).
    /// </summary>
    public class KBPromptElements : MonoBehaviour
    {
        public TMP_Text topicText;
        public TMP_Text promptText;
        public Image promptImage;
    }

    /// <summary>
    /// The answer buttons in A to D order; each shows its choice in the text it holds.
    /// </summary>
    public class KBChoicesElements : MonoBehaviour
    {
        public List<Button> choiceButtons;
    }

    /// <summary>
    /// The scene's place for a message before a trial; the task shows none.
    /// </summary>
    public class KBPreTrialFeedbackViewElements : MonoBehaviour
    {
    }
}
