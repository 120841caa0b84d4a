/*
 * Forwards button taps from TestActivity1PresentationElements to the TestActivity1Delegate
 * activity.
 */
using ActivityUx;
using UnityEngine;

public class TestActivity1Presentation: ActivityPresentation
{
    protected override void AddListeners()
    {
        // Removing first keeps TappedBtn on the button's UnityEvent only once across repeat calls.
        RemoveListeners();

        Elements<TestActivity1PresentationElements>().btn.onClick.AddListener(TappedBtn);        
    }

    protected override void RemoveListeners()
    {
        Elements<TestActivity1PresentationElements>().btn.onClick.RemoveListener(TappedBtn);
    }

    public void TappedBtn() {
        TestActivity1Delegate d = ActivityDelegate<TestActivity1Delegate>();
        // Without a delegate the tap does nothing.
        d?.NavToNext();
    }
}
