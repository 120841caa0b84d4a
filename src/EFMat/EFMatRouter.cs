using System.Collections.Generic;
using UnityEngine;

namespace EFMat
{
/// <summary>
/// Scene object (named "EFMatRouter") that task controllers register with while they run, so
/// transitions between them can be routed.
/// </summary>
public class EFMatRouter : MonoBehaviour
{
    readonly List<EFMatGeneralTaskController> _controllers = new List<EFMatGeneralTaskController>();

    public void RegisterController(EFMatGeneralTaskController controller)
    {
        if (controller == null || _controllers.Contains(controller)) return;
        _controllers.Add(controller);
    }

    public void UnRegisterController(EFMatGeneralTaskController controller)
    {
        _controllers.Remove(controller);
    }
}

/// <summary>
/// What a transition in or out of a controller carries.
/// </summary>
public class EFMatTransitionProperties
{
}
}
