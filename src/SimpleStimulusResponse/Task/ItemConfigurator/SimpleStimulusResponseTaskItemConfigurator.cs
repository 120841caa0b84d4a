/*
 * Turns the dataset's next trial into what the stimulus and response views need. Configure stores
 * the dataset and asset set. Each UpdateConfiguration then asks the dataset for the next trial,
 * passing the previous trial's correctness, and rebuilds Stim and PreparedResponseData from it.
 * Stimulus ids are looked up in the asset set by presentation type, once for a plain trial or once
 * per step for a sequenced one. Button answers get their label and image from the same set, so
 * Configure must run before the first update.
 */
using System.Collections.Generic;
using SimpleStimulusResponse.Task.AssetSource.AssetSet;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.DataSource.ResponseData;
using SimpleStimulusResponse.Task.Stimulus.Presentation;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.ItemConfigurator
{
    /// <summary>
    /// What the stimulus view shows for one trial: resources shown at once on the first stim item,
    /// and the presentations of a sequenced trial, one a stim item.
    /// </summary>
    public class SimpleStimulusResponseTaskItemConfig
    {
        /// <summary>
        /// Filled only for a non-sequenced trial; it stays empty when the trial is sequenced.
        /// </summary>
        public List<ISimpleStimulusResponseResource> resources = new List<ISimpleStimulusResponseResource>();
        /// <summary>
        /// Filled only for a sequenced trial, with one entry per sequence item in order.
        /// </summary>
        public List<SimpleStimulusResponsePresentationConfig> presentations = new List<SimpleStimulusResponsePresentationConfig>();
    }

    public class SimpleStimulusResponseTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public SimpleStimulusResponseTaskDataset dataset;
        public SimpleStimulusResponseAssetSet assetSet;
    }

    public class SimpleStimulusResponseTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public int trialIndex;
        /// <summary>Whether the previous trial was correct; true before the first.</summary>
        public bool isCorrect;
    }

    /// <summary>
    /// Draws each trial from the dataset (which picks by the previous trial's correctness) and
    /// resolves its stimulus and answers against the asset set.
    /// </summary>
    public class SimpleStimulusResponseTaskItemConfigurator : ITaskItemConfigurator
    {
        /// <summary>
        /// Null until Configure runs, or when Configure gets another config type; every lookup then
        /// yields null, so no trial is drawn.
        /// </summary>
        private SimpleStimulusResponseTaskItemConfiguratorConfig _config;

        public int TrialIndex { get; private set; }
        public SimpleStimulusResponseTaskDatasetItem Trial { get; private set; }
        public bool HasTrial => Trial != null;

        /// <summary>Null once the dataset has run out.</summary>
        public SimpleStimulusResponseTaskItemConfig Stim { get; private set; }

        /// <summary>The current trial's answers, in button order; empty without a trial.</summary>
        public List<ISimpleStimulusResponseResponseData> PreparedResponseData { get; private set; } =
            new List<ISimpleStimulusResponseResponseData>();

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            _config = config as SimpleStimulusResponseTaskItemConfiguratorConfig;
            return this;
        }

        public void UpdateConfiguration(SimpleStimulusResponseTaskItemConfiguratorParams configuratorParams)
        {
            TrialIndex = configuratorParams.trialIndex;
            // The dataset chooses the trial from the previous trial's correctness; TrialIndex is
            // stored as given and plays no part in that choice here.
            Trial = _config?.dataset?.NextTrial(configuratorParams.isCorrect);

            // No trial means the run has ended: both outputs are reset, so an evaluator reading
            // PreparedResponseData scores any index as wrong.
            if (Trial == null)
            {
                Stim = null;
                PreparedResponseData = new List<ISimpleStimulusResponseResponseData>();
                return;
            }

            Stim = CreateStim(Trial);
            PreparedResponseData = PrepareResponseData(Trial);
        }

        private SimpleStimulusResponseTaskItemConfig CreateStim(SimpleStimulusResponseTaskDatasetItem trial)
        {
            var stim = new SimpleStimulusResponseTaskItemConfig();

            // A sequenced trial ignores the trial-level presentationTypes and id; each step
            // resolves its own.
            if (trial.isSequenced)
            {
                foreach (var item in trial.sequenceItems)
                {
                    // A null types list becomes empty, so the presentation never holds null types.
                    var presentation = new SimpleStimulusResponsePresentationConfig
                    {
                        id = item.presentationID,
                        timingConfig = item.timingConfig,
                        positionConfig = item.positionConfig,
                        types = item.presentationTypes ?? new List<string>()
                    };
                    presentation.resources.AddRange(Resolve(presentation.types, item.presentationID));
                    stim.presentations.Add(presentation);
                }
                return stim;
            }

            stim.resources.AddRange(Resolve(trial.presentationTypes, trial.presentationID));
            return stim;
        }

        /// <summary>
        /// A "word" missing from the asset set is shown as its id; other missing resources are
        /// logged and left out.
        /// </summary>
        private List<ISimpleStimulusResponseResource> Resolve(List<string> types, string id)
        {
            var resources = new List<ISimpleStimulusResponseResource>();
            if (types == null) { return resources; }

            foreach (var type in types)
            {
                var resource = _config?.assetSet?.Get(type, id);
                // A word needs no loaded asset, so without an entry its id becomes the shown text;
                // for example, types word and image with id cat and no cat image in the set yield
                // a label reading cat and a logged error for the image.
                if (resource == null && type == "word")
                {
                    resource = new SimpleStimulusResponseLabelResource(id);
                }

                if (resource == null)
                {
                    Debug.LogError("No " + type + " resource with id \"" + id + "\" in the asset set.");
                    continue;
                }

                resources.Add(resource);
            }
            return resources;
        }

        private List<ISimpleStimulusResponseResponseData> PrepareResponseData(SimpleStimulusResponseTaskDatasetItem trial)
        {
            var prepared = new List<ISimpleStimulusResponseResponseData>();
            if (trial.responseData == null) { return prepared; }

            foreach (var data in trial.responseData)
            {
                // Only button answers take resources; keyboard and microphone answers pass through
                // unchanged, and the dataset's order is kept so button indices match.
                if (data is SimpleStimulusResponseButtonResponseData button)
                {
                    // The label is replaced only by a word entry of the label type; otherwise the
                    // constructor's label, the id itself, stays.
                    if (_config?.assetSet?.Get("word", button.Id) is SimpleStimulusResponseLabelResource label)
                    {
                        // This changes the dataset's own answer object, not a copy.
                        button.LabelResource = label;
                    }

                    if (!string.IsNullOrEmpty(button.ImageId))
                    {
                        // An image id missing from the set, or one whose entry is not an image
                        // resource, leaves ImageResource null.
                        button.ImageResource = _config?.assetSet?.Get("image", button.ImageId) as SimpleStimulusResponseImageResource;
                    }
                }

                prepared.Add(data);
            }
            return prepared;
        }
    }
}
