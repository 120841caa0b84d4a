/*
 * Runs the Knowledge Builder stage as a fixed chain. Begin stores the stage info and loads
 * questions, the load callback starts the tutorial, the tutorial callback builds and starts the
 * task, and the task callback shows the finishing screen and hides the task container. Each step
 * starts only from the previous step's callback, so they cannot run out of order. viewElements
 * must be assigned before Begin, since every step reads its UI references from it.
 */
using UnityEngine;

using KBGeneralTask;
using KBGeneralTask.Task;


namespace KnowledgeBuilder
{
    public class KnowledgeBuilderController
    {
        private KBBuilder _builder;
        private KBTask _task;
        
        /// <summary>
        /// Held from Begin; BeginLoadData reads the counts, thresholds and processed question JSON
        /// from it.
        /// </summary>
        private Stimuli.KBStageInfo _baseStageInfo;
        public KnowledgeBuilderControllerViewElements viewElements;
        #region Properties
        private KBDataSource _dataSource;
        
        private KBTutorial _tutorial;
        #endregion Properties


        private void BeginLoadData()
        {
             // Stage info maps onto the data source config: Trials becomes trials and Rounds
             // becomes trialSets.
             _dataSource = new KBDataSource().Configure(new KBDataSourceConfig
             {
                    trials = _baseStageInfo.Trials,
                    trialSets = _baseStageInfo.Rounds,
                    passThreshold = _baseStageInfo.PassThreshold,
                    failThreshold = _baseStageInfo.FailThreshold,
                    questionsJson = _baseStageInfo.QuestionsJson.ProcessedData,
                    viewElements = viewElements.loaderViewElements
             });
                viewElements.loaderViewElements.gameObject.SetActive(true);
                // KBDataSource.LoadData is synchronous, so LoadDataDone and the tutorial start
                // before this call returns.
                _dataSource.LoadData(LoadDataDone);
        }

        private void LoadDataDone(KBDataSource dataSource)
        {
            BeginTutorial();
        }


        private void BeginTutorial()
        {
            _tutorial = new KBTutorial().Configure(new KBTutorialConfig
            {
                viewElements = viewElements.tutorialViewElements
            });
            
            _tutorial.Begin(TutorialDone);
        }

        private void TutorialDone(KBTutorial tutorial)
        {
            BeginTask();
        }

        private void BeginTask()
        {
            Debug.Log("[KnowledgeBuilderController] BeginTask\n");
         
            // BuildTask must run first, because it creates the _task that Begin is called on
            // below.
            BuildTask();            
            this.viewElements.taskContainer.gameObject.SetActive(true);
            
            _task.Begin(TaskDone);
        }

        private void TaskDone(IGeneralTaskController controller)
        {
            KBDoneTaskView doneView = new KBDoneTaskView();
            doneView.Present(viewElements.doneTaskViewElements);
            // Runs after Present, so this text replaces whatever the done elements held.
            doneView.ChangeDoneText("You are finished with the study.");
            viewElements.taskContainer.gameObject.SetActive(false);
            Debug.Log("[KnowledgeBuilderController] TaskDone\n");
        }


        public void Begin(Stimuli.KBStageInfo baseStageInfo)
        {
            _baseStageInfo = baseStageInfo;
            BeginLoadData();
        }
        
        /// <summary>
        /// Only logs; nothing is torn down here.
        /// </summary>
        public void End()
        {
            Debug.Log("[KnowledgeBuilderController] End\n");
        }

        private void BuildTask()
        {
            _builder = new KBBuilder();
            // imagesDataSource is not assigned; dataSource is already loaded because this runs
            // after LoadDataDone.
            KBBuilderConfig builderConfig = new KBBuilderConfig
            {
                promptElements = viewElements.promptElements,
                choicesElements = viewElements.choicesElements,
                taskContainer = viewElements.taskContainer,
                trialFeedbackViewElements = viewElements.trialFeedbackViewElements,
                preTrialFeedbackViewElements = viewElements.preTrialFeedbackViewElements,
                doneTaskViewElements = viewElements.doneTaskViewElements,
                dataSource = _dataSource
            };

            // The as cast leaves _task null if the builder returns another task type.
            _task = _builder.BuildTaskWithConfig(builderConfig) as KBTask;

        }

    }
}
