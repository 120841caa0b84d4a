/*
 * Alternates between a dog image index and a cat image index on successive trials, using a counter
 * that UpdateConfiguration advances after each trial. The target and incongruent distractors share
 * the same index. Example: trials 0, 1 and 2 get indices 0, 1 and 0.
 */
using UnityEngine;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerItemConfiguratorCatsAndDogs : EFMatFlankerItemConfigurator
    {
        private int catIndex = 1;
        
        private int dogOrCatCounter = 0;

        private int dogIndex = 0;

        protected override void SetTarget()
        {
            targetConfg.useImagesA = _trial.direction == EFMatCongruencyDatasetItem.Direction.Left;
            targetConfg.imagesIndex = ImagesIndex();
        }

        protected override void SetIncongruentDistractors()
        {
            foreach (var config in distractorConfigs)
            {
                config.useImagesA = _trial.direction == EFMatCongruencyDatasetItem.Direction.Left;
                config.useImagesA = !config.useImagesA;
                config.imagesIndex = ImagesIndex();
            }
        }
        
        private int ImagesIndex()
        {
            return (dogOrCatCounter % 2) == 1 ? catIndex : dogIndex;
        }
        
        public override void UpdateCounters()
        {
            dogOrCatCounter += 1;
        }

        public virtual void ResetCounters()
        {
            // Restarts the alternation, so the next configured trial uses dogIndex again.
            dogOrCatCounter = 0;
        }
    }
}
