/*
 * Adds a stimulus display time, default 2, which NextTrial copies onto each dataset item.
 */
using TaskPattern;

namespace PolyRules
{
    public class PolyRulesTaskTimingConfig
        : GeneralTaskTimingConfig
    {
        public float stimDisplayTime = 2.0f;
    }
}
