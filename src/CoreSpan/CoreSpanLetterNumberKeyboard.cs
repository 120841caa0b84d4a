using System;
using UnityEngine;

namespace CoreSpan
{
    /// <summary>
    /// The on-screen keyboard of the letter-number span: first a page of numbers, then a page of
    /// letters. Keys add to text (numbers only on the number page, letters only on the letter
    /// page), backspace removes the last one as often as the limit allows in one response, and
    /// done reports the page finished. Typed keys (and Return, Backspace) work as presses too.
    /// </summary>
    public class CoreSpanLetterNumberKeyboard : MonoBehaviour
    {
        public enum KeyboardStatus
        {
            Closed,
            OpenNumbers,
            OpenLetters
        }

        public KeyboardStatus status { get; private set; } = KeyboardStatus.Closed;

        /// <summary>What was typed on the open page.</summary>
        public string text { get; private set; } = "";

        public Action doneCallback;
        public Action inputUpdateCallback;

        [SerializeField] private GameObject numberKeys;
        [SerializeField] private GameObject letterKeys;

        private int backspaceLimit;
        private int backspacesUsed;

        /// <summary>Sets how many backspaces one response may use, and starts counting anew.</summary>
        public void Config(int backSpaceLimit)
        {
            backspaceLimit = backSpaceLimit;
            backspacesUsed = 0;
        }

        public void OpenNumbers() => Open(KeyboardStatus.OpenNumbers);

        public void OpenLetters() => Open(KeyboardStatus.OpenLetters);

        public void Close()
        {
            status = KeyboardStatus.Closed;
            ShowKeys();
        }

        private void Open(KeyboardStatus page)
        {
            status = page;
            text = "";
            ShowKeys();
            inputUpdateCallback?.Invoke();
        }

        private void ShowKeys()
        {
            if (numberKeys != null) numberKeys.SetActive(status == KeyboardStatus.OpenNumbers);
            if (letterKeys != null) letterKeys.SetActive(status == KeyboardStatus.OpenLetters);
        }

        /// <summary>A key of the open page; keys of the other page and other characters do nothing.</summary>
        public void PressKey(char key)
        {
            bool accepted = status == KeyboardStatus.OpenNumbers ? char.IsDigit(key)
                : status == KeyboardStatus.OpenLetters && char.IsLetter(key);
            if (!accepted)
                return;

            text += char.ToUpperInvariant(key);
            inputUpdateCallback?.Invoke();
        }

        public void PressBackspace()
        {
            if (status == KeyboardStatus.Closed || text.Length == 0 || backspacesUsed >= backspaceLimit)
                return;

            backspacesUsed++;
            text = text.Substring(0, text.Length - 1);
            inputUpdateCallback?.Invoke();
        }

        public void PressDone()
        {
            if (status == KeyboardStatus.Closed)
                return;

            doneCallback?.Invoke();
        }

        public void TutorialPressKey(char key) => PressKey(key);

        public void TutorialPressBackspace() => PressBackspace();

        public void TutorialPressDone() => PressDone();

        private void Update()
        {
            if (status == KeyboardStatus.Closed)
                return;

            // A key press of Backspace or Return counts like its typed character.
            string typed = Input.inputString;
            if (Input.GetKeyDown(KeyCode.Backspace)) typed += "\b";
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) typed += "\n";

            foreach (char c in typed)
            {
                if (c == '\b')
                    PressBackspace();
                else if (c == '\n' || c == '\r')
                    PressDone();
                else
                    PressKey(c);

                if (status == KeyboardStatus.Closed)
                    break;
            }
        }
    }
}
