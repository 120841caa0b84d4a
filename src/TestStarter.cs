using ActivityUx;
using UnityEngine;

public class TestStarter : MonoBehaviour
{
    public Activity starterActivity;
    /// <summary>
    /// Begins the cycle once, through the activity's group so that the group ends it when the next
    /// screen begins; skipped when starterActivity is null.
    /// </summary>
    void Start()
    {
        starterActivity?.activityGroup.BeginActivity(starterActivity, null, null);
    }

}
