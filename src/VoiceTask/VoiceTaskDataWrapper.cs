/*
 * Serializable shapes of the voice trial data; VoiceItemWrapper is the root type the data source
 * loads from JSON. A TrialBlock names a trial set and a list of audio ids, and its getters resolve
 * those ids through VoiceTaskJsonDataSet. Each trial in a set has one target word and its foils.
 */
using System;
using RALNOFEN.UI.Dialogs;
using UnityEngine;

namespace VoiceTask
{
    [Serializable]
    public class Trial
    {
        public string target;
        public string[] foils;
    }

    [Serializable]
    public class TrialSet
    {
        public string id;
        public Trial[] trialCollection;
    }

    [Serializable]
    public class TrialSetWrapper
    {
        public TrialSet[] trials;
    }
    [Serializable]
    public class TrialBlock
    {
        public string[] audioIds;
        public string trialSetId;
        public Trial[] GetTrialSet()
        {
            // A missing id is logged as an exception and reported in a modal dialog whose OK
            // button quits the task mode through the first TaskModePanel found.
            if (trialSetId == null)
            {
                LogManager.LogException(new Exception("Json error"), "response set id not set");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Json error", "response set id not set", (response) => { GameObject.FindFirstObjectByType<TaskModePanel>().OnConfirmedQuit();});
            }
            return VoiceTaskJsonDataSet.GetTrialSet(trialSetId);
        }
        public AudioData[] GetAudioSets()
        {
            // The same missing-id handling guards the audio lookups, here and in GetAudioPaths.
            if (audioIds == null)
            {
                LogManager.LogException(new Exception("Json error"), "audio ids not set");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Json error", "audio ids not set", (response) => { GameObject.FindFirstObjectByType<TaskModePanel>().OnConfirmedQuit();});
            }
            return VoiceTaskJsonDataSet.GetAudioSets(audioIds);
        }

        public string[] GetAudioPaths()
        {
            if (audioIds == null)
            {
                LogManager.LogException(new Exception("Json error"), "audio ids not set");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Json error", "audio ids not set", (response) => { GameObject.FindFirstObjectByType<TaskModePanel>().OnConfirmedQuit();});
            }
            return VoiceTaskJsonDataSet.GetAudioPaths(audioIds);
        }
    }

    [Serializable]
    public class VoiceItemWrapper
    {
        public TrialBlock[] trialBlock;
    }
}
