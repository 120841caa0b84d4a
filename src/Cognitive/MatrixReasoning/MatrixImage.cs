using UnityEngine;
using UnityEngine.UI;

namespace Cognitive.MatrixReasoning
{
    /// <summary>
    /// One slot of a matrix row: the background (which also shows selection and feedback) and
    /// the picture on it.
    /// </summary>
    public class MatrixImage : MonoBehaviour
    {
        public Image background;
        public Image image;
    }
}
