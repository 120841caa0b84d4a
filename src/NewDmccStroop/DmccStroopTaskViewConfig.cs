/*
 * Task view settings for Stroop; includeProgess is the only option.
 */
using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    public class DmccStroopTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
