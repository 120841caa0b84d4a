/*
 * Per-trial Stroop result: onset and response times, response text, and audio info for
 * audio-response trials.
 */
using TaskPattern;
using EFMat;

namespace NewDmccStroop
{
    public class DmccStroopTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public double responseStartTime;
        public string response;
        public string stimType;

        public JALVOTIA.Core.RecordedAudioInfo recordedAudioInfo;
    }
}
