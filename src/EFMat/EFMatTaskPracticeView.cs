/*
 * A task view type for practice that adds nothing to the general task view.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat {
public class EFMatTaskPracticeView : GeneralTaskView
{
}
}
