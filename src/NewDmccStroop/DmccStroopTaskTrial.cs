/*
 * Chooses per trial whether the response comes from an audio recording or the regular responder.
 * On the first PreparePresentStimulus it keeps the original Response and creates an audio response
 * that shares its responder. It then sets Response to one of the two according to the stimulus
 * item's ExpectsAudioResponse.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccStroop
{
    public class DmccStroopTaskTrial : GeneralTaskTrial
    {
        public ITaskResponse RegularResponse { get; set; }
        public ITaskResponse AudioResponse { get; set; }

        protected override void PreparePresentStimulus()
        {
            if (AudioResponse == null)
            {
                AudioResponse = new GeneralTaskResponseAudio();
                AudioResponse.Responder = Response.Responder;
            }

            if (RegularResponse == null)
            {
                RegularResponse = Response;
            }

            DmccStroopStimulusView stimulusView = (DmccStroopStimulusView)Stimulus.Presenter.TaskView;
            if (stimulusView._config.itemConfig.ExpectsAudioResponse)
            {
                Response = AudioResponse;
                return;
            }

            Response = RegularResponse;
        }
    }
}
