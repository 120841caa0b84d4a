/*
 * Empty class with no fields or methods, so it holds no state.
 */
using UnityEngine;

namespace CoreSpan
{
    public class CoreSpanResponseItemViewsPresenter
    {

    }
}
