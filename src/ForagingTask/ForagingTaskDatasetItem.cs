/*
 * Builds one trial's answer set from the incorrect words plus the correct word, shuffles it, and
 * records in correctIndex where the correct word ended up.
 */
using Stimuli;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskDatasetItem
    {
        public ForagingItem[] responses;
        public int correctIndex;

        public ForagingTaskDatasetItem(ForagingItem[] incorrectWords, ForagingItem correctWord)
        {
            responses = new ForagingItem[incorrectWords.Length + 1];
            for (int i = 0; i < incorrectWords.Length; i++)
            {
                responses[i] = incorrectWords[i];
            }

            // The correct word starts in the last slot: with 3 incorrect words the array has 4
            // slots and it begins at index 3.
            responses[responses.Length - 1] = correctWord;

            ShuffleAndTrackCorrect(correctWord);
            Debug.Log(correctIndex);
        }

        private void ShuffleAndTrackCorrect(ForagingItem correctWord)
        {
            for (int i = 0; i < responses.Length; i++)
            {
                // Fisher–Yates shuffle: Unity's int Random.Range excludes its upper bound, so slot
                // i swaps with itself or a later slot.
                int randomIndex = Random.Range(i, responses.Length);
                (responses[i], responses[randomIndex]) = (responses[randomIndex], responses[i]);
            }

            for (int i = 0; i < responses.Length; i++)
            {
                // If the correct word also appears among the incorrect ones, the first match after
                // shuffling is taken.
                if (responses[i] == correctWord)
                {
                    correctIndex = i;
                    break;
                }
            }
        }
    }
}
