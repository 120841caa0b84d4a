using UnityEngine;



/// <summary>
/// This class spawns the eyetracking prefab. Eyetracking should remain persistent between scenes, so the spawner may run
/// in several scenes during a session. As such, the logic for spawning the eyetracking prefab must be immune to start() methods being called repeatedly.
/// To accomplish this, we setup an initializing if-statement which checks if PARTEyeTracking.instance (the eyetracking manager) is null.
/// If it is, we can assume that this is the first time that the script has run, and can proceed with spawning the eyetracking prefab.
/// If instance is NOT null, then we can assume that this script has been run before, and that initialization was not needed.
/// </summary>

public class PARTEyeTrackerSpawner: MonoBehaviour
{
    /// <summary>
    /// Expected to contain PARTEyeTracking. If a second copy is spawned before instance is set,
    /// that copy destroys itself in its own Start.
    /// </summary>
    public GameObject EyeTrackerPrefab;
    // Start is called before the first frame update
    void Start()
    {
        // instance is set only in PARTEyeTracking.Start, so it stays null until the spawned
        // prefab's Start has run.
        if(PARTEyeTracking.instance == null)
        {
            Instantiate(EyeTrackerPrefab);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
