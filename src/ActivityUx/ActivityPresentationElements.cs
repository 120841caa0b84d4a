/*
 * Empty marker component; ActivityPresentation shows and hides its GameObject.
 */
using UnityEngine;

namespace ActivityUx
{
    public class ActivityPresentationElements : MonoBehaviour {
    }
}
