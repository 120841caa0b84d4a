/*
 * Runs the assessment flow on the taskOnly dataset with no intro: every intro hook returns null,
 * and BaseBuilder only logs a message before deferring to the assessment builder.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskOnlyTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {

        protected override GeneralTaskBuilder BaseBuilder() {
            Debug.Log("using taskonly");
			return base.BaseBuilder();
		}

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("taskOnly");
		}

		/// <summary>
		/// Only the intro is removed here; the task, views and sequence settings are still
		/// inherited from the assessment builder.
		/// </summary>
		protected override ITaskActivity UseTaskIntro() {
			return null;
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			return null;
		}
		protected override ITaskView UseTaskIntroView() {
			return null;
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return null;
		}
    }
}
