/*
 * Asset creatable from the editor's asset menu, holding a list of stimulus sentences, each edited
 * in a multi-line text area.
 */
using UnityEngine;


namespace MNRead
{
    [CreateAssetMenu(fileName = "MNRead", menuName = "Assessment Assets/MNRead/MNRead Stimulus Sentences")]
    public class MNReadStimulusSentences : ScriptableObject
    {
        [TextArea]
        public string[] sentences;

    }
}
