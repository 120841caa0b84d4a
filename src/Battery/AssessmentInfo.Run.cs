using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace Stimuli
{
    /// <summary>
    /// What an assessment does while an engine runs it: its task's algorithm moves the controlled
    /// parameters of its stimuli; their steps are logged a trial and given out at the end.
    /// </summary>
    public partial class AssessmentInfo
    {
        private List<ControlledParameterTemplate> ControlledParameters() =>
            StimulusCollection == null ? new List<ControlledParameterTemplate>() : ControlledParameterTemplate.Gather(StimulusCollection);

        private IControlSource ControlSource() => (TaskConfiguration as ITaskConfiguration)?.GetAlgorithm() as IControlSource;

        /// <summary>
        /// Hands the stimuli's controlled parameters to the task's algorithm.
        /// </summary>
        public void InitializeAssessment()
        {
            ControlSource()?.RegisterControlledParameters(ControlledParameters());
        }

        /// <summary>
        /// The assessment's scripted parts (a scripted algorithm) prepare their own script context
        /// when their run starts; nothing else in an assessment holds a script to prepare.
        /// </summary>
        public void InitializeScripts(GlobalRuntimeContext scriptContext)
        {
        }

        /// <summary>
        /// Releases the controlled parameters from the task's algorithm.
        /// </summary>
        public void Cleanup()
        {
            ControlSource()?.RegisterControlledParameters(new List<ControlledParameterTemplate>());
        }
    }
}
