/*
 * Derives the practice and remedial builders from the assessment builder. Practice swaps in the
 * practice task, response view, stimulus view and the "practice" dataset, and removes the task
 * intro by returning null from each intro hook. Remedial inherits all of that and changes only the
 * task type and the dataset.
 */
using TaskPattern;

namespace Mot {
	// builder for creating Mot practice task
	public class MotPracticeTaskBuilder : MotAssessmentTaskBuilder {
		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = base.BaseBuilder();

			return builder;
		}

		protected override GeneralTask UseTask() { return new MotPracticeTask(); }

		protected override GeneralTaskResponseView UseResponseView() { return new MotPracticeResponseView(); }

		/// <summary>
		/// The assessment BaseBuilder calls UseDataset, so overriding it is enough to switch
		/// datasets.
		/// </summary>
		protected override MotDataset UseDataset(MotDataSource dataSource) {
			return dataSource.DatasetWithKey("practice");
		}

		protected override GeneralTaskView UseStimulusView() {
			// The practice stimulus view receives the feedback elements from the controller's view
			// elements.
			return new MotPracticeStimulusView() { practiceFeedbackElements = _viewElements.practiceFeedbackElements };
		}

		protected override ITaskActivity UseTaskIntro() { return null; }

		protected override ITaskActivityConfig UseTaskIntroConfig() { return null; }
		protected override ITaskView UseTaskIntroView() { return null; }

		protected override ITaskViewElements UseTaskIntroViewElements() { return null; }
	}

	public class MotRemedialTaskBuilder : MotPracticeTaskBuilder {
		protected override GeneralTask UseTask() { return new MotRemedialTask(); }

		protected override MotDataset UseDataset(MotDataSource dataSource) {
			return dataSource.DatasetWithKey("remedial");
		}
	}
}
