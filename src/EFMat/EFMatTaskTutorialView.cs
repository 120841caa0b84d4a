/*
 * Tutorial task view that adds nothing to GeneralTaskView's own behavior.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat
{
public class EFMatTaskTutorialView : GeneralTaskView
{

}

}
