/*
 * Scene component gathering the controller's UI references: loader and tutorial views for the
 * setup steps, then the prompt, choices, feedback and done elements that are copied into the
 * builder config.
 */
using UnityEngine;



namespace KnowledgeBuilder
{       
    public class KnowledgeBuilderControllerViewElements : MonoBehaviour
    {
        public KBDataLoaderViewElements loaderViewElements;
        public KBTutorialViewElements tutorialViewElements;
        public KBPromptElements promptElements;
        public KBChoicesElements choicesElements;
        public Transform taskContainer;
        public KBTrialFeedbackViewElements trialFeedbackViewElements;
        public KBPreTrialFeedbackViewElements preTrialFeedbackViewElements;
        public KBDoneTaskViewElements doneTaskViewElements;
    }
}
