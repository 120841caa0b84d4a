/*
 * First screen of the loop. A tap begins Test11Activity in the same group, without logging.
 */
using ActivityUx;
using UnityEngine;

public class TestActivity1: Activity, TestActivity1Delegate
{
    public void NavToNext() {
        ShowNextActivity();
    }

    void ShowNextActivity() {
        Test11Activity nextAct = activityGroup.ActivityOfType<Test11Activity>();
        activityGroup.BeginActivity(nextAct, null, null);
    }

}
