/*
 * Defines the inputs of a voice dataset and the item built for one step of it.
 * VoiceTaskDatasetItem takes a trial block and a set index and picks that set's target and foils.
 * It trims the foils to the answer limit, shuffles the choices and records where the target ends
 * up.
 */
using System.Collections.Generic;
using System.Linq;
using TaskPattern;
using RALNOFEN.Parameters.Algorithms;
namespace VoiceTask
{
    public class VoiceTaskDatasetConfig
    {
        public VoiceItemWrapper Trials;
        public IMaxSet maxNumOfSet;
        public IMaxAnswer maxNumOfAnswer;
        public IBinaryOutcomeAlgorithm Algorithm { get; private set; }
        public VoiceTaskDatasetConfig(IBinaryOutcomeAlgorithm algorithm, VoiceItemWrapper trials, IMaxSet maxNumOfSet, IMaxAnswer maxNumOfAnswer)
        {
            Algorithm = algorithm;
            this.Trials = trials;
            this.maxNumOfAnswer = maxNumOfAnswer;
            this.maxNumOfSet = maxNumOfSet;
        }
    }

    public class VoiceTaskDatasetItem
    {
        public string[] audioPath;
        public List<string> responses;
        public int correctAnswer;
        public string sentenceId;
        public int wordIndex;
        public string target;
        public string[] foils;

        public VoiceTaskDatasetItem(TrialBlock item, int currentSet, int max)
        {
            // Audio paths are loaded only for the first set of a block, so later items keep
            // audioPath null.
            if (currentSet == 0)
            {
                audioPath = item.GetAudioPaths();
            }
            sentenceId = item.trialSetId;
            wordIndex = currentSet;
            Trial[] responseSets = item.GetTrialSet();
            if (responseSets == null)
            {
                UnityEngine.Debug.LogError("No response set found");
                responses = new List<string>();
                target = "";
                foils = new string[0];
                return;
            }
            // Correct Word
            target = responseSets[currentSet].target;
            foils = responseSets[currentSet].foils.ToArray();
            // Incorrect words
            responses = new List<string>(responseSets[currentSet].foils);
            // Combine correct and incorrect words
            string correctWord = target;
            responses.Insert(0, correctWord);
            // Removal starts at index 1, so the target at index 0 is never dropped; e.g. target
            // cat with foils bat, hat, mat and a max of 3 loses one random foil.
            while (responses.Count > max)
            {
                responses.RemoveAt(UnityEngine.Random.Range(1, responses.Count));
            }
            // shuffle
            for (int index = 0; index < responses.Count; ++index)
            {
                string trial = responses[index];
                int index2 = UnityEngine.Random.Range(index, responses.Count);
                responses[index] = responses[index2];
                responses[index2] = trial;
            }
            // After the shuffle, the target's position is the index an answer must match; in the
            // example above it can be 0, 1 or 2.
            correctAnswer = responses.IndexOf(correctWord);
        }
    }
}
