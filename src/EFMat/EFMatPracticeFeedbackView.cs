/*
 * A task view whose present and dismiss steps do nothing of their own. Its typed element and
 * config accessors are casts that give null on a type mismatch.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMat{
public class EFMatPracticeFeedbackView: GeneralTaskView
{
    EFMatPracticeFeedbackViewElements _elements => Elements as EFMatPracticeFeedbackViewElements;
    EFMatPracticeFeedbackViewConfig _config => Config as EFMatPracticeFeedbackViewConfig;
   
    protected override bool DoPresent()
    {
        return false;
    }
    
    protected override bool DoDismiss()
    {
        return false;
    }    
}
}
