/*
 * Splash task whose NextTrial returns null for every input, so no further trial is supplied after
 * the current one.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using TMPro;
using UnityEngine;
using VTTask;

namespace EFMatCorsi
{
    public class EFMatCorsiSplashTask : EFMatSplashTask
    {
        protected override TaskPattern.ITaskTrial NextTrial(TaskPattern.ITaskTrial currentTrial, TaskPattern.ITaskAlgorithmValue algorithmValue )
        {
            return null;
        }

    }
}
