/*
 * Tutorial response element that also stores panel text, set in the inspector or through SetText
 * and read through PanelText.
 */
using TaskPattern;
using UnityEngine;

namespace GamifiedRunnerTask
{
    public class GamifiedRunnerTaskResponseElementsTuto : GamifiedRunnerTaskResponseElements
    {
        [SerializeField] [Multiline] private string _panelText;

        public string PanelText => _panelText;

        public void SetText(string s)
        {
            _panelText = s;
        }
    }
}
