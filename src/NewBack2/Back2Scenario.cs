using System;
using JALVOTIA.Core;

namespace NewBack2
{
    /// <summary>
    /// One Back2 item: its data ("id", "itemSet", "probe", "cue") and the expected answer, the
    /// button index 0 or 1, or -1 when no answer is expected.
    /// </summary>
    [Serializable]
    public class Back2Scenario : CoreScenario
    {
        public int correctResponse;
    }
}
