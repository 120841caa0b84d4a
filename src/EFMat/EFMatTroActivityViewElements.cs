/*
 * Holds the container that a tro view shows when presented and hides when dismissed.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat
{
public class EFMatTroActivityViewElements : MonoBehaviour, ITaskViewElements
{
    public Transform container;
}
}
