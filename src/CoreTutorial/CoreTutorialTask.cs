/*
 * Runs the core tutorial as a task with no trials. NextTrial always returns null, so the trial
 * sequence ends at once. Intro and outro go to TaskTros when it is set, otherwise to GeneralTask's
 * defaults. With TaskTros set, IntroDone and OutroDone are called only after the awaited tros
 * phase completes. FinalizeLoggers is empty because there are no trial logs to close.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using EFMat;
using EFMat.Progression;
using OperatorActivityMonitor;
using EFMat.Tarot;
using TMPro;
using UnityEngine.UI;
using CoreTP;

namespace CoreTutorial
{
     public class CoreTutorialTask : GeneralTask, ISupportsCoreTaskTros
     {
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            return null; // No trials needed when using the Tutorial Root
        }

        protected override void FinalizeLoggers()
        {
        }

        /// <summary>
        /// Set from outside through ISupportsCoreTaskTros; it must be assigned before the intro
        /// starts for the tros path to be taken.
        /// </summary>
        public ICoreTaskTros TaskTros { get; set; }

        protected override void BeginIntro()
        {
            // Logs the current TaskTros on each intro, so a null value shows which path is taken.
            Debug.Log(string.Format("[CoreTask] BeginIntro - TaskTros: {0}\n", TaskTros));

            if (TaskTros == null)
            {
                base.BeginIntro();
                return;
            }

            DoCoreIntro();
        }

        protected override void BeginOutro()
        {
            if (TaskTros == null)
            {
                base.BeginOutro();
                return;
            }

            DoCoreOutro();
        }

        /// <summary>
        /// async void, so the caller does not wait; if TaskTros.BeginIntro throws, IntroDone is
        /// never called and the task stays in its intro.
        /// </summary>
        protected virtual async void DoCoreIntro()
        {
            await TaskTros.BeginIntro();
            IntroDone();
        }

        /// <summary>
        /// Same pattern as DoCoreIntro: OutroDone runs only after TaskTros.BeginOutro completes.
        /// </summary>
        protected virtual async void DoCoreOutro()
        {
            await TaskTros.BeginOutro();
            OutroDone();
        }
    }
}
