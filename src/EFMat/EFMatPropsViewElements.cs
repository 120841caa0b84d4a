/*
 * Transforms set in the Inspector for a container, ufo and meteor.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat
{

public class EFMatPropsViewElements : MonoBehaviour, ITaskViewElements
{

public Transform container;
public Transform ufo;
public Transform meteor;

}

}
