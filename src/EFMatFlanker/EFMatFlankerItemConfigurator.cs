/*
 * Sets up one target image config and four distractor image configs for each flanker trial.
 * UpdateConfiguration reads the current trial from the dataset and points the target at image set
 * A for left-facing trials and at the other set otherwise. It then makes the distractors match the
 * target on congruent trials or take the opposite set on incongruent ones, and finally advances
 * counters. IsCorrect checks a response direction against the trial.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerItemConfigurator : EFMatCongruencyItemConfigurator
    {
        public EFMatCongruencyItemConfig targetConfg;
        
        public List<EFMatCongruencyItemConfig> distractorConfigs;
        
        public override void UpdateConfiguration()
        {

            // The order matters. SetTarget and SetDistractors read _trial, and the congruent
            // branch copies the target, so the target must be set first. Counters advance last, so
            // the current trial keeps its image index.
            SetTrial(trialIndex);
            SetTarget();
            SetDistractors();
            UpdateCounters();
        }

        protected override void CreateConfigs()
        {
            if (targetConfg == null)
            {
                targetConfg = new EFMatCongruencyItemConfig();
            }
            // An existing distractor list is kept as it is, so repeated calls never add configs
            // beyond the first four.
            if (distractorConfigs != null)
            {
                return;
            }
            distractorConfigs = new List<EFMatCongruencyItemConfig>();
            distractorConfigs.Add(new EFMatCongruencyItemConfig());
            distractorConfigs.Add(new EFMatCongruencyItemConfig());
            distractorConfigs.Add(new EFMatCongruencyItemConfig());
            distractorConfigs.Add(new EFMatCongruencyItemConfig());
        }

        protected virtual void SetTrial(int trialIndex)
        {
            var dataset = Config.dataset as EFMatFlankerDataset;
            // Throws if Config.dataset is not an EFMatFlankerDataset, because the cast then gives
            // null, or if trialIndex lies outside Trials.
            _trial = dataset.Trials[trialIndex];
        }

        protected virtual void SetTarget()
        {
            targetConfg.useImagesA = _trial.direction == EFMatCongruencyDatasetItem.Direction.Left;
            targetConfg.imagesIndex = 0;
        }

        private void SetDistractors()
        {
            if (_trial.trialType == EFMatCongruencyDatasetItem.TrialType.Congruent)
            {
                SetCongruentDistractors();
            }
            else
            {
                SetIncongruentDistractors();
            }
        }

        protected virtual void SetCongruentDistractors()
        {
            foreach (var config in distractorConfigs)
            {
                config.useImagesA = targetConfg.useImagesA;
                config.imagesIndex = targetConfg.imagesIndex;
            }
        }

        protected virtual void SetIncongruentDistractors()
        {
            foreach (var config in distractorConfigs)
            {
                config.useImagesA = _trial.direction == EFMatCongruencyDatasetItem.Direction.Left;
                // Example: a Left trial gives the target useImagesA = true, so each distractor
                // gets false and shows the opposite direction.
                config.useImagesA = !config.useImagesA;
                config.imagesIndex = targetConfg.imagesIndex;
            }
        }
        public virtual void UpdateCounters() {}
        
        public virtual void ResetCounters() {}

        public bool IsCorrect(EFMatCongruencyDatasetItem.Direction response)
        {
            if (response == Trial().direction) { return true; }
            return false;
        }
    }
}
