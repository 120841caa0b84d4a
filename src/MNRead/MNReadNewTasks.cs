/*
 * Declares a CoreTask subclass with no members of its own, so it behaves exactly as CoreTask.
 */
using Algorithm.ItemSelector;
using RALNOFEN.Audio;
using RALNOFEN.IO;
using RALNOFEN.General.Algorithms;
using RALNOFEN.Utility;
using CoreSequence;
using CoreSequence.Output;
using CoreTP;
using TaskPattern;
using EFMat;
using EFMatHub;
using JALVOTIA.Core;
using NewMuriHub;
using UnityEngine;

namespace MNRead
{
    public class MNReadNewTasks : CoreTask
    {

    }
}
