/*
 * Scene component holding the container transform for an info view's auxiliary elements.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TaskPattern;

namespace EFMat {
public class EFMatInfoAuxViewElements: MonoBehaviour, ITaskViewElements
{
    public Transform container;
}
}
