/*
 * Destroys each GameObject in the given list; Unity performs the destruction after the current
 * update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Mot
{
    public class MotStimulusDismiss : MonoBehaviour
    {
        public void Dismiss(List<GameObject> objects)
        {
            foreach (var ob in objects)
            {
                Destroy(ob);
            }
        }
    }
}
