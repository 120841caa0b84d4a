using System;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace KnowledgeBuilder
{
    public class KBTutorialConfig
    {
        public KBTutorialViewElements viewElements;
    }

    /// <summary>
    /// The instructions screen before the quiz; its text is the scene's.
    /// </summary>
    public class KBTutorialViewElements : MonoBehaviour
    {
        public TMP_Text tutorialText;
        public Button continueButton;
    }

    /// <summary>
    /// Shows the instructions and calls back when their button is tapped; the screen is hidden
    /// again first.
    /// </summary>
    public class KBTutorial
    {
        private KBTutorialConfig _config;
        private Action<KBTutorial> _done;

        public KBTutorial Configure(KBTutorialConfig config)
        {
            _config = config;
            return this;
        }

        public void Begin(Action<KBTutorial> done)
        {
            _done = done;
            _config.viewElements.gameObject.SetActive(true);
            _config.viewElements.continueButton.onClick.RemoveAllListeners();
            _config.viewElements.continueButton.onClick.AddListener(End);
        }

        private void End()
        {
            _config.viewElements.continueButton.onClick.RemoveAllListeners();
            _config.viewElements.gameObject.SetActive(false);
            _done?.Invoke(this);
        }
    }
}
