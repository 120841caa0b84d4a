/*
 * Stimulus adapter for the gamified task. Before presenting, its only step is to show or hide the
 * parameter panel, the same way ForagingTaskStimulusView does.
 */
using RALNOFEN.Audio;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using Stimuli;
using TaskPattern;
using UnityEngine;
using AssessmentInfo = Stimuli.AssessmentInfo;

namespace ForagingTask
{
    public class GamifiedForagingTaskStimulusAdapter : TaskStimulusViewAdapter
    {
        private ForagingTaskStimulusViewElements _elements => Elements as ForagingTaskStimulusViewElements;
        private ForagingTaskStimulusViewConfig _config => Config as ForagingTaskStimulusViewConfig;

        protected override void PreparePresent()
        {
            ShowParameterPanel();
        }

        /// <summary>
        /// The panel is visible when the assessment's testing features ask for displayed
        /// parameters, and its text is filled in only then.
        /// </summary>
        protected virtual void ShowParameterPanel()
        {
            var areParametersVisible = _config.AssessmentInfo.TestingFeatures.GetDisplayParameters();
            _elements.ParameterPanelViewElements.gameObject.SetActive(areParametersVisible);

            if (areParametersVisible)
                _elements.ParameterPanelViewElements.ParameterText.text =
                    _config.AssessmentInfo.GetControlledParameterDisplay();
        }
    }
}
