/*
 * Builds on the general task by handing logging, the intro and the outro to optional
 * collaborators. Each logging hook forwards to TaskLogger when one is set and to the base
 * implementation otherwise. When TaskTros is set, the intro and outro run asynchronously through
 * it. Once each awaited call finishes, the task resumes through IntroDone or OutroDone.
 */
using System;
using TaskPattern;
using CoreTP;
using UnityEngine;

namespace JALVOTIA.Core {
	public class CoreTask : GeneralTask, ICoreTask, ISupportsCoreTaskTros {
		public ICoreTaskLogger TaskLogger {get; set;}

		/// <summary>
		/// Start time handed to the logger's setup; it defaults to the inherited
		/// OldEFMatPresentationTime and can be overridden.
		/// </summary>
		virtual protected double StartTime() {return OldEFMatPresentationTime; }

		protected override void SetupLoggers() {
			if (TaskLogger != null) {
				TaskLogger.SetupLoggers(StartTime());
			} else {
				base.SetupLoggers();
			}
		}

		protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
			if (TaskLogger != null) {
				TaskLogger.LogTrialOutput(trialOutput);
			} else {
				base.LogTrialOutput(trialOutput);
			}
		}

		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
			if (TaskLogger != null) {
				TaskLogger.AddResultsToAccumulator(taskTrialResult, trialOutput);
			} else {
				base.AddResultsToAccumulator(taskTrialResult, trialOutput);
			}
		}

		protected override void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput) {
			if (TaskLogger != null) {
				TaskLogger.AddTrialOutputToAccumulator(trialOutput);
			} else {
				base.AddTrialOutputToAccumulator(trialOutput);
			}
		}
		
		protected override void FinalizeLoggers() {
			if (TaskLogger != null) {
				TaskLogger.FinalizeLoggers();
			} else {
				base.FinalizeLoggers();
			}
		}
		
		public ICoreTaskTros TaskTros {get; set;}
		
		/*
		* New
		*/
		
		protected override void BeginIntro() {
			Debug.Log(string.Format("[CoreTask] BeginIntro - TaskTros: {0}\n", TaskTros));
			if (TaskTros == null) {
				base.BeginIntro();
			} else {
				DoCoreIntro();
			}
		}
		
		protected override void BeginOutro() {
			if (TaskTros == null) {
				base.BeginOutro();
			} else {
				DoCoreOutro();
			}
		}
		
		/// <summary>
		/// The task continues only after the tros intro completes; IntroDone receives null.
		/// </summary>
		protected virtual async void DoCoreIntro() {
			await TaskTros.BeginIntro();
			IntroDone(null);
		}
		
		protected virtual async void DoCoreOutro() {
			await TaskTros.BeginOutro();
			OutroDone(null);
		}
	}
}
