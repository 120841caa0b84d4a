using UnityEngine;
using UnityEngine.UI;

namespace TaskPattern
{
    /// <summary>
    /// The panel a task's stimulus view shows its controlled parameters on while testing.
    /// </summary>
    public class ParameterPanelViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Text ParameterText { get; private set; }
    }
}
