/*
 * Presenting a response item only switches on its container object, and DoPresent returns false,
 * as the other views here do. Elements are reached by casting the base Elements, which yields null
 * if another type was set.
 */
using UnityEngine;
using TMPro;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseItemView : GeneralTaskView
    {
        private CoreSpanResponseItemViewElements _elements
        {
            get { return Elements as CoreSpanResponseItemViewElements; }
        }
        private CoreSpanResponseItemViewConfig _config
        {
            get { return Config as CoreSpanResponseItemViewConfig; }
        }
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            return false;
        }

    }

}
