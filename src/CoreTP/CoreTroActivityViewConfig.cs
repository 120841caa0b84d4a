using UnityEngine;
using UnityEngine.UI;

namespace CoreTP
{
    /// <summary>
    /// Empty ICoreTroActivityViewConfig implementation that carries no settings.
    /// </summary>
    public class CoreTroActivityViewConfig : ICoreTroActivityViewConfig
    {
    }
}
