/*
 * Task variant that passes trial evaluation straight to the base CoreGiltTask while also declaring
 * itself a practice task.
 */
using RALNOFEN.Audio;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.Events;

namespace CoreGilt {
    public class CoreGiltTaskOnlyTask : CoreGiltTask, TaskPattern.IPracticeTask {
        protected int practiceErrors = 0;

        protected override TaskPattern.ITaskTrialResult EvaluateTrial(TaskPattern.ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput) {
            return base.EvaluateTrial(trial, trialOutput);
        }
    }
}
