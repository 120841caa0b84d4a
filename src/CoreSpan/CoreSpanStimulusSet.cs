/*
 * Asset holding a stimulus key and exclusion lists, from which the letter and digit pools are
 * built.
 */
using System.Linq;
using UnityEngine;

namespace CoreSpan
{
	[CreateAssetMenu (fileName = "CoreSpan", menuName = "Assessment Assets/CoreSpan/CoreSpan Stimulus Set", order = 1)]
	public class CoreSpanStimulusSet : ScriptableObject
    {
		public string key;
        public string excludedLetters;
        public string excludedNumbers;

        /// <summary>
        /// Walks A to Z and keeps the letters absent from excludedLetters, compared in upper case.
        /// Example: excludedLetters "qo" yields 24 letters, without O and Q. excludedLetters must
        /// not be null, since ToUpper is called on it.
        /// </summary>
        public string GetLettersSet()
        {
            string availableLetters = "";
            string upperExcludedLetters = excludedLetters.ToUpper();
            for(char upperChar = 'A'; upperChar <= 'Z'; upperChar++)
            {
                if (!upperExcludedLetters.Contains(upperChar))
                    availableLetters += upperChar;
            }
            return availableLetters;
        }
        /// <summary>
        /// Always returns "123456789"; no field of the asset affects the result.
        /// </summary>
        public string GetNumbersSet()
        {
            string availableNumbers = "";
            for (char upperChar = '1'; upperChar <= '9'; upperChar++)
            {
                availableNumbers += upperChar;
            }
            return availableNumbers;
        }
    }
}
