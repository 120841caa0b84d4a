/*
 * An empty MonoBehaviour that declares no fields, methods or Unity messages.
 */
using UnityEngine;

public class PillarValidator : MonoBehaviour {
}
