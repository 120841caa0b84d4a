/*
 * One movable row of the compressed layout, with an optional text label.
 */
using TMPro;
using UnityEngine;

namespace NewMuri
{
    public class SquaredCompressedElements : MonoBehaviour
    {
        public TextMeshProUGUI   text;
    }
}
