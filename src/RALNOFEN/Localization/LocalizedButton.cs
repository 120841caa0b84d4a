namespace RALNOFEN.Localization
{
    /// <summary>
    /// A button whose label a configuration sets: the text goes to the label under the button
    /// (a UI Text or a TextMeshPro text).
    /// </summary>
    public class LocalizedButton : UnityEngine.MonoBehaviour
    {
        public string Text { get; private set; } = "";

        public void SetText(string text)
        {
            Text = text ?? "";

            UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text>(true);
            if (label != null)
            {
                label.text = Text;
                return;
            }

            TMPro.TMP_Text tmpLabel = GetComponentInChildren<TMPro.TMP_Text>(true);
            if (tmpLabel != null)
            {
                tmpLabel.text = Text;
            }
        }
    }
}
