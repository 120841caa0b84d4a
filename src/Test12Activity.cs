/*
 * Third screen of the loop. A tap logs this activity's type and name and then begins TestActivity1
 * again.
 */
using ActivityUx;
using UnityEngine;

public class Test12Activity: Activity, TestActivity1Delegate
{
    public void NavToNext() {
        Debug.Log($"[{GetType().Name} - {this.name}] got the tap\n");
        ShowNextActivity();
    }

    void ShowNextActivity() {
        TestActivity1 nextAct = activityGroup.ActivityOfType<TestActivity1>();
        activityGroup.BeginActivity(nextAct, null, null);
    }

}
