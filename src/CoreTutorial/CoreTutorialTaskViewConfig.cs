/*
 * Carries view settings for the tutorial view as a single boolean field.
 */
using UnityEngine;
using GEL;
using TaskPattern;
using CoreTro;
namespace CoreTutorial
{
    public class CoreTutorialTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
