/*
 * A Unity component holding serialized In and Out positions and a setup flag, with empty
 * overridable Start and Update hooks.
 */
using UnityEngine;

public class LinkedSpawnedObject : MonoBehaviour
{
    /// <summary>
    /// The field: target serializes the auto-property's backing field, so In and Out can be edited
    /// in the Inspector.
    /// </summary>
    [field: SerializeField] public Vector3 In { get; set; }
    [field: SerializeField] public Vector3 Out { get; set; }

    public bool InOutSetup { get; set; } = false;

    protected virtual void Start(){}
    protected virtual void Update(){}
}
