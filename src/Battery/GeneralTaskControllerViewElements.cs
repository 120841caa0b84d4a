using UnityEngine;

/// <summary>
/// Base of the view elements that a task panel hands to its controller. Each task's subclass holds
/// its own scene references.
/// </summary>
public class GeneralTaskControllerViewElements : MonoBehaviour
{
}
