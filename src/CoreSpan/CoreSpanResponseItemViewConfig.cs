/*
 * Empty config type that lets a response item view satisfy ITaskViewConfig.
 */
using UnityEngine;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseItemViewConfig : ITaskViewConfig
    {

    }
}
