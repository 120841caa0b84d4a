/*
 * Runs the rule-switch version of the congruency controller and reports itself as the task runner.
 * BuildTasks replaces Tasks with a new EFMatRuleSwitchTasks built from this controller's task
 * config, view elements and data accessor, then builds that list. When every task finishes,
 * AllTasksDone ends this controller by calling TaskDone with null.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
	public class EFMatRuleSwitchController : EFMatCongruencyTaskController 
	{
		/// <summary>
		/// Recasts the base Config with 'as', so it yields null when Config is not an
		/// EFMatRuleSwitchControllerConfig. In that case CreateTasks throws when it reads
		/// taskConfig.
		/// </summary>
		protected EFMatRuleSwitchControllerConfig _config {
			get {
				return Config as EFMatRuleSwitchControllerConfig;
			}
		}
		protected EFMatRuleSwitchTasks _tasks {
			get {
				return Tasks as EFMatRuleSwitchTasks;
			}
		}
		
        protected override bool IsTaskRunner()
        {
			return true;
        }

        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatRuleSwitchController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override EFMatCongruencyTasks CreateTasks()
        {
            Debug.Log(_config.taskConfig);
            return new EFMatRuleSwitchTasks {
                TaskConfg = _config.taskConfig,
                ViewElements = _config.viewElements,
                DataAccessor = _config.dataAccessor
            };
        }

        protected override void BuildTasks()
        {
            Debug.Log("[EFMatRuleSwitchTaskController] BuildTasks\n");
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }
    }

    public class EFMatRuleSwitchControllerConfig : EFMatCongruencyTaskControllerConfig
    {
        public EFMatRuleSwitchTaskConfig taskConfig;
        public IEFMatRuleSwitchDataAccessor dataAccessor;
    }
}
