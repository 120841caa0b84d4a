/*
 * Inspector-set container, props and keyframe sequence list that EFMatTutorialView shows and
 * plays.
 */
using System.Collections.Generic;
using UnityEngine;
using KAUI;
using TaskPattern;

namespace EFMat
{
public class EFMatTutorialViewElements : MonoBehaviour, ITaskViewElements
{

public Transform container;
public EFMatPropsViewElements props;
public List<TKeyframeSequence> sequences;

}

}
