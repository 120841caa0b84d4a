/*
 * View elements exposing only one container Transform, set in the Inspector.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat
{

public class EFMatTaskTutorialViewElements : MonoBehaviour, ITaskViewElements
{

public Transform container;

}

}
