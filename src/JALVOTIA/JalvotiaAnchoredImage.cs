/*
 * Each LateUpdate, moves this RectTransform onto the first occurrence of trackCharacter in the
 * label, plus offset. Any step that finds nothing leaves the position unchanged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
    /*
     * 	Places this element at the position of a tracked character inside a text.
     */
    public class JalvotiaAnchoredImage : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public string trackCharacter;
        public Vector3 offset;

        // private
        TMP_CharacterInfo[] charInfo;

        public void LateUpdate()
        {
            if (text == null)
            {
                return;
            }
            TMP_TextInfo textInfo;
            int num = text.text.IndexOf(trackCharacter, System.StringComparison.Ordinal);
            if (num < 0)
            {
                return;
            }
            textInfo = text.GetTextInfo(this.text.text);

            charInfo = textInfo.characterInfo;
            int charIndex = -1;
            // Array slots are laid-out characters, and their index field points back into the
            // source string. So the IndexOf result is matched against index rather than used as
            // the slot.
            for (int i = 0; i < textInfo.characterCount; i++)
            {
                if (charInfo[i].index == num)
                {
                    charIndex = i;
                    break;
                }
            }
            if (charIndex < 0)
            {
                return;
            }
            ((RectTransform) transform).anchoredPosition = charInfo[charIndex].topLeft + offset;
        }
    }
}
