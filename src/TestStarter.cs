using ActivityUx;
using UnityEngine;

public class TestStarter : MonoBehaviour
{
    public Activity starterActivity;
    /// <summary>
    /// Begins the cycle once, and is skipped when starterActivity is null.
    /// </summary>
    void Start()
    {
        starterActivity?.Begin(null, null, null);
    }

}
