/*
 * Settings bag for the task builder: UI element references and data sources, filled by
 * KnowledgeBuilderController.BuildTask from its view elements and its already loaded data source.
 */
using UnityEngine;

using KBGeneralTask;


namespace KnowledgeBuilder
{
    public class KBBuilderConfig: IGeneralTaskBuilderConfig
    {
        public KBPromptElements promptElements;
        public KBChoicesElements choicesElements;
        public Transform taskContainer;
        public KBTrialFeedbackViewElements trialFeedbackViewElements;
        public KBPreTrialFeedbackViewElements preTrialFeedbackViewElements;    
        public KBDoneTaskViewElements doneTaskViewElements;
        
        public KBDataSource dataSource;
        public KBImagesDataSource imagesDataSource;
    }
}
