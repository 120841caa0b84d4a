/*
 * Maps the NBack and Span game modes to their task types; any other mode yields TaskType.MAX.
 */
using System;
using DorbeDex.Garrerix.Collection;
using DorbeDex.Garrerix;
using DorbeDex.Garrerix.Stats;
using DorbeDex.Garrerix.UI;
using DorbeDex.Garrerix.Content;
using Stimuli;
using Random = System.Random;
using UnityEngine;
using UnityEngine.EventSystems;


namespace DorbeDex.Garrerix
{
    public class StandardWorld
    {
        public static TaskType TranslateTaskType(GameMode mode)
        {
            switch (mode)
            {
                case GameMode.NBack: return TaskType.NBack;
                case GameMode.Span: return TaskType.Span;
            }

            // Unmapped modes reach this return instead of throwing.
            return TaskType.MAX;
        }
    }
}
