/*
 * Second screen of a three-screen loop. A tap logs this activity's type and name and then begins
 * Test12Activity in the same activity group.
 */
using ActivityUx;
using UnityEngine;

public class Test11Activity: Activity, TestActivity1Delegate
{
    public void NavToNext() {
        Debug.Log($"[{GetType().Name} - {this.name}] got the tap\n");
        ShowNextActivity();
    }

    void ShowNextActivity() {
        Test12Activity nextAct = activityGroup.ActivityOfType<Test12Activity>();
        activityGroup.BeginActivity(nextAct, null, null);
    }

}
