/*
 * Drives a SMET session: BuildTasks creates a task provider from the controller config,
 * CreateTasksRunner hands that provider's task list to a runner, and once the asynchronous begin
 * finishes the runner starts and BeginDone is signalled.
 */
using System;
using System.Collections.Generic;
using CYVETIA.Core;
using EFMat;
using EFMat.Audio;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace CYVETIA.SMET {
	public class SMETTaskController : CyvetiaTaskController {
		
		protected SMETTaskProvider tasksBuilder;
		protected SMETTaskRunner tasksRunner;

		protected SMETTaskControllerConfig _config => (SMETTaskControllerConfig) Config;
		
		protected override void OnDoBeginAsyncDone() {
			tasksRunner.Run(RunnerDone);
			BeginDone();
		}

		protected override IEnumerable<ITask> GetTasks() {
			return tasksBuilder.Tasks;
		}

		protected override Guid GetContextId() {
			return GlobalServiceProvider.GetContextId<SMETTaskStageInfo>();
		}

		protected override void CreateTasksRunner() {
			// Reads tasksBuilder, so BuildTasks has to have run first or this throws.
			tasksRunner = new SMETTaskRunner() { Tasks = tasksBuilder.Tasks };
		}

		protected override void BuildTasks() {
			tasksBuilder = new SMETTaskProvider() {
				TaskConfig = _config.taskConfig,
				ViewElements = _config.viewElements,
			};
			tasksBuilder.BuildTasks();
		}
	}
}
