using UnityEngine;
using TaskPattern;

namespace EFMatFlanker
{
    // Somewhat hacky, common subviews for our flanker tasks should share view and config classes when reasonable
    public class EFMatFlankerResponseItemViewConfig : ITaskViewConfig
    {

    }
}
