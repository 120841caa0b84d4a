/*
 * Handles a collider entering the trigger by comparing its tag with "Player".
 */
using UnityEngine;

public class Obstacletrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        other.CompareTag("Player");
    }
}
