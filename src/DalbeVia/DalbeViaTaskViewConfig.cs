using UnityEngine;
using JALVOTIA.Core;

namespace NewDalbeVia
{
    /// <summary>
    /// Has no members, but gives DalbeVia its own view config type.
    /// </summary>
    public class DalbeViaTaskViewConfig : CoreTaskViewconfig
    {
    }
}
