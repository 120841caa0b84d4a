using Algorithm.ItemSelector;
using BGC.Audio;
using BGC.IO;
using BGC.General.Algorithms;
using BGC.Utility;
using CoreSequence;
using CoreSequence.Output;
using CoreTP;
using TaskPattern;
using EFMat;
using EFMatHub;
using NewMuri.Core;
using NewMuriHub;
using UnityEngine;

namespace MNRead
{
    /// <summary>
    /// Adds no members to CoreTask.
    /// </summary>
    public class MNReadNewTasks : CoreTask
    {

    }
}
