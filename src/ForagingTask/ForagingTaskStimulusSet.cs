/*
 * Declares an empty type with no members.
 */
using RALNOFEN.MathUtility;
using RALNOFEN.Parameters.Dataset;
using Stimuli;
using Stimuli.Loops;
using TaskPattern;
using UnityEngine;
using ILogger = RALNOFEN.IO_Utility.ILogger;

namespace ForagingTask
{
    public class ForagingTaskStimulusSet
    {
    }
}
