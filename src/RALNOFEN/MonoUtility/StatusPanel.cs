/*
 * Holds a title and a status string and copies each into its UI Text when that reference is set.
 * Null is stored as an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.MonoUtility
{
    using MonoBehaviour = UnityEngine.MonoBehaviour;
    using Text = UnityEngine.UI.Text;

    /// <summary>
    /// A panel that shows a title and a line of progress, such as "Downloading".
    /// </summary>
    public class StatusPanel : MonoBehaviour
    {
        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Text statusText;

        private string title = "";
        private string status = "";

        public string Title
        {
            get => title;
            set
            {
                title = value ?? "";
                // The Text reference is optional; without it the value is still kept and returned
                // by the getter.
                if (titleText != null) titleText.text = title;
            }
        }

        public string Status
        {
            get => status;
            set
            {
                status = value ?? "";
                if (statusText != null) statusText.text = status;
            }
        }
    }
}
