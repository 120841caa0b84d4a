/*
 * Lists the MuriMulti tasks offered to the host: five task identities, each with its own new
 * builder but sharing the given view elements and result communicator. Before building the list,
 * it installs on the shared builder the TROS produced by a practice task builder. It also names
 * the saved-state file and supplies a fresh asset collection.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Tasks.TaskPattern;
using JALVOTIA.Core;
using TaskPattern = RALNOFEN.Tasks.TaskPattern;
using CoreTP = global::JALVOTIA.Core.TaskPattern;
using MuriTP = RALNOFEN.MuriCore.TaskPattern;
using uTT = EFMT.TTLManager.SystemTTL.TTLType;
using JALVOTIA;
using UnityEngine;
using Ralnofen.Debug;
using RALNOFEN.MuriCore;

namespace MuriMulti
{
    public class MuriMultiTasksProvider : ITasksProvider
    {
        /// <summary>
        /// Write-only property whose setter discards the value.
        /// </summary>
        public CoreTP.ICoreGeneralTaskControllerViewSingleton TaskControllerViewSingleton
        {
            set
            {

            }
        }

        public List<ITaskIdentity> ProvideTasks(
            CoreTP.CoreGeneralTaskBuilder builder,
            CoreTP.ICoreTaskControllerViewElements viewElements,
            CoreTP.ICoreTaskResultCommunicator resultCommunicator,
            AssetCollection assetCollection,
            String experimentLabel,
            List<String> shelvedTasksNames)
        {
            // Runs on each call, so the shared builder's TROS is replaced every time tasks are
            // requested.
            builder.SetTROS(new MuriMultiPracticeTaskBuilder().UseTROS());
            // The list order is tutorial2, practice, remedial, tutorial, task0.
            return new List<ITaskIdentity>
            {
                new MuriTP.ByTrialTaskIdentity
                {
                    // Only this entry uses the generic ByTrialTaskIdentity; the others use
                    // MuriMulti-specific identity types.
                    taskId = "tutorial2",
                    displayName = "tutorial2",
                    description = "MuriMultiTask1Task",
                    taskBuilder = new MuriMultiTutorial2TaskBuilder(),
                    viewElements = viewElements,
                    resultCommunicator = resultCommunicator
                },
                 new MuriMultiPractice2TaskIdentity
                 {
                      taskId = "practice",
                      displayName = "Practice 2 with TimerBar",
                      description = "MuriMultiPractice2Task",
                      taskBuilder = new MuriMultiPractice2TaskBuilder(),
                      viewElements = viewElements,
                      resultCommunicator = resultCommunicator
                 },
                 new MuriMultiRemedial2TaskIdentity
                 {
                      taskId = "remedial",
                      displayName = "Remedial 2 with TimerBar",
                      description = "MuriMultiRemedial2Task",
                      taskBuilder = new MuriMultiRemedial2TaskBuilder(),
                      viewElements = viewElements,
                      resultCommunicator = resultCommunicator
                 },
                 new MuriMultiTutorialTaskIdentity
                 {
                     taskId = "tutorial",
                     displayName = "Tutorial",
                     description = "Multi-tasking in deep space and time",
                     taskBuilder = new MuriMultiTutorialTaskBuilder(),
                     viewElements = viewElements,
                     resultCommunicator = resultCommunicator
                 },
                
                 new MuriMultiTaskOnlyTaskIdentity
                 {
                     taskId = "task0",
                     displayName = "Task Only",
                     description = "MuriMultiTaskOnlyTask",
                     taskBuilder = new MuriMultiTaskOnlyTaskBuilder(),
                     viewElements = viewElements,
                     resultCommunicator = resultCommunicator
                 },
            };
        }
        /// <summary>
        /// A fixed relative file name for saved task state; this class does not resolve a
        /// directory.
        /// </summary>
        public String TaskStateFilePath
        {
            get { return "MuriMultiGameState.json"; }
        }

        /// <summary>
        /// Returns a new collection on every call.
        /// </summary>
        public AssetCollection TaskAssetCollection()
        {
            return new MuriMultiAssetCollection();
        }
    }
}
