/*
 * Records one microphone clip for an audio response and saves it to the user's log directory.
 * PrepareBegin stamps the start time and starts a 3-second, non-looping recording on the default
 * device. It also keeps the base ready callback. When the response is built, the clip's samples
 * are halved in amplitude and written to a file whose name comes from the logging name, battery,
 * run and time. The file path and name go into a RecordedAudioInfo. If the microphone failed to
 * start, the output carries no file details.
 */
using UnityEngine;
using RALNOFEN.Utility;
using System.IO;
using System;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using RALNOFEN.UI.Panels;
using RALNOFEN.Scripting;
using stimuli = Stimuli;
using TaskPattern;
using RALNOFEN.Audio;
using RALNOFEN.IO;

using Study;

namespace JALVOTIA.Core{
    public class GeneralTaskResponseAudio : GeneralTaskResponse {

        // AudioResponder                                               
        protected Action<ITaskResponseOutput> _audioResponseReady;      // callback 
        /// <summary>
        /// Set from Epoch.Time when recording starts.
        /// </summary>
        protected double _startRecordingTimestamp = 0;
        protected AudioClip _audioClip;
        protected const int microphoneFreq = 44100;                     // this is the sample rate of default audio devices
                                                                        // https://stackoverflow.com/questions/22091808/detect-48khz-sample-rate-microphone-on-android-not-possible
        public ITaskResponseConfig ConfigAudio { get; set; }
        public ITaskResponder ResponderAudio { get; set; }
        public RecordedAudioInfo _audioInfo = null;

        public override void Configure(ITaskResponseConfig audioConfig) {
            this.ConfigAudio = audioConfig;
        }

        protected override void PrepareBegin() {
            _startRecordingTimestamp = RALNOFEN.Utility.Epoch.Time;
            try {
                // The default device is used, with loop off, a length of 3 seconds and a rate of
                // 44100 Hz, so the clip holds at most 3 seconds of audio.
                _audioClip = Microphone.Start (null, false, 3, microphoneFreq);
            } catch (Exception e) {
                Debug.LogException (e);
                _audioClip = null;
            } finally {
                // The current modal dialog is closed whether or not the microphone started.
                ModalDialog.CloseCurrentModal();
            }
            // ResponseReady invokes this stored copy to hand the finished response back.
            _audioResponseReady = _responseReady; // save the callback (since partial override)
        }

        private void ResponderDone(ITaskResponder responder, ITaskResponderOutput responderOutput) {
            if (IsResponseReady (responder, responderOutput)) {
                Debug.Log ("Audio Recording Done");
                ResponseReady (responder, responderOutput);
            } else {
                Debug.Log ("Audio Recording Continue");
                Continue (responder, responderOutput);
            }
        }
        protected override void Continue (ITaskResponder responder, ITaskResponderOutput responderOutput)
        {

        }
        protected override bool IsResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput) {
            return true;
        }

        // send the task response
        private void ResponseReady(ITaskResponder responder, ITaskResponderOutput responderOutput) {
            ITaskResponseOutput response = ConstructResponseOutput (responder, responderOutput);

            // Nothing is sent if PrepareBegin never ran and no callback was stored.
            _audioResponseReady?.Invoke(response);
        }

        protected override ITaskResponseOutput ConstructResponseOutput(ITaskResponder responder, ITaskResponderOutput responderOutput) {
            
            string userLoggingName = PlayerData.LoggingName;

            var now = DateTime.Now;

            string time = now.ToString("yy_MM_dd_HH_mm_ss");

            // For example, logging name "p01" with battery 2 and run 7 gives
            // "p01_002_007_Recording_" followed by the yy_MM_dd_HH_mm_ss time.
            string clipName  = string.Format("{0}_{1:000}_{2:000}_Recording_{3}.ogg", userLoggingName, SettingsMenu.BatteryNumber, SettingsMenu.RunNumber, time);

            // With log pushing on, the file goes to the user's staging directory; otherwise it
            // goes to their permanent directory.
            string filePath = RALNOFENScience.PushLogs ? LogDirectories.UserStagingDirectory(userLoggingName) :
                                                    LogDirectories.UserPermanentDirectory(userLoggingName);

            string saveLoc = Path.Combine(filePath, clipName);

            // If the microphone failed to start, the base output is returned without clip name or
            // path.
            if (_audioClip == null) {
                _audioInfo = ConstructBaseResponseOutput<RecordedAudioInfo>(responder, responderOutput);
                return _audioInfo;
            }

            // A 3-second mono clip at 44100 Hz gives 132300 floats.
            float[] samples = new float[_audioClip.samples * _audioClip.channels];

            _audioClip.GetData(samples, 0);

            for (int i = 0; i < samples.Length; i += 1)
            {
                // Each sample is halved, which lowers the volume by about 6 dB.
                samples[i] *= 0.5f;
            }

            // The halved data is written back into the clip as well as to the file.
            _audioClip.SetData(samples, 0);

            WaveEncoding.SaveFile(saveLoc, 1, microphoneFreq, samples, true);
            
            Debug.Log( "wrote audio to " + filePath + " " + saveLoc + "\n" );

            _audioInfo = ConstructBaseResponseOutput<RecordedAudioInfo>(responder, responderOutput);
            _audioInfo.clipName = clipName;
            _audioInfo.filePath = saveLoc;

            return _audioInfo;
        }

        protected override ITaskResponder DefaultResponder() {
            return null;
        }
	}
}
