/*
 * View type for one flanker response button, adding nothing to GeneralTaskView.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseItemView : GeneralTaskView
    {
        #region Internal
        #endregion
    }
}
