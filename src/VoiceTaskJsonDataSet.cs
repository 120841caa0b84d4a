using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using UnityEngine;
using TaskPattern;
using VoiceTask;

/// <summary>
/// The datasets of a voice module (BKB sentences, BUC words): its trial sets (a target word and
/// its foils, by set id), its recordings (a path in the module, by audio id) and the times of the
/// words within them. The data set made last serves the static lookups that trial blocks and
/// foraging items call.
/// </summary>
public abstract class VoiceTaskJsonDataSet
{
    private static VoiceTaskJsonDataSet current;

    private readonly Dictionary<string, Trial[]> trialSets = new Dictionary<string, Trial[]>();
    private readonly Dictionary<string, AudioData> audios = new Dictionary<string, AudioData>();
    private readonly List<WordData> words = new List<WordData>();

    [Serializable]
    private class AudioDataWrapper
    {
        public AudioData[] audios;
    }

    [Serializable]
    private class WordDataWrapper
    {
        public WordData[] words;
    }

    /// <summary>
    /// A trial dataset given as JSON (not null) is used in place of the module's trialDataset.json.
    /// A missing file leaves its lookups empty.
    /// </summary>
    protected VoiceTaskJsonDataSet(JsonValue trialDataset, bool loadWords)
    {
        string trialJson = trialDataset.IsNull ? GetTrialJson() : trialDataset.ToString();
        foreach (TrialSet set in JsonLoader.LoadJson<TrialSetWrapper>(trialJson)?.trials ?? new TrialSet[0])
        {
            trialSets[set.id] = set.trialCollection;
        }
        foreach (AudioData audio in JsonLoader.LoadJson<AudioDataWrapper>(GetAudioJson())?.audios ?? new AudioData[0])
        {
            audios[audio.id] = audio;
        }
        if (loadWords)
        {
            words.AddRange(JsonLoader.LoadJson<WordDataWrapper>(GetWordsJson())?.words ?? new WordData[0]);
        }
        current = this;
    }

    protected abstract string GetTrialJson();
    protected abstract string GetAudioJson();
    protected abstract string GetWordsJson();

    /// <summary>
    /// Another JSON file of the module, by name without extension (a task's trial blocks).
    /// </summary>
    public abstract string GetJson(string name);

    /// <summary>
    /// The target and foils of each set of the trial set; null for an unknown id.
    /// </summary>
    public static Trial[] GetTrialSet(string trialSetId)
    {
        if (current == null || trialSetId == null || !current.trialSets.TryGetValue(trialSetId, out Trial[] set))
        {
            Debug.LogError($"Trial set {trialSetId} not found");
            return null;
        }
        return set;
    }

    private static AudioData GetAudioSet(string audioId)
    {
        if (current == null || audioId == null || !current.audios.TryGetValue(audioId, out AudioData audio))
        {
            Debug.LogError($"Audio {audioId} not found");
            return null;
        }
        return audio;
    }

    /// <summary>
    /// The recordings of the ids that are known, in order.
    /// </summary>
    public static AudioData[] GetAudioSets(string[] audioIds)
    {
        return audioIds?.Select(GetAudioSet).Where(x => x != null).ToArray();
    }

    public static string[] GetAudioPaths(string[] audioIds)
    {
        return GetAudioSets(audioIds)?.Select(x => x.path).ToArray();
    }

    /// <summary>
    /// The recording's path within the module folder; null for an unknown id.
    /// </summary>
    public static string GetAudioPath(string audioId)
    {
        return GetAudioSet(audioId)?.path;
    }

    /// <summary>
    /// Where the word is said in the recording; null when the word dataset has no such word.
    /// </summary>
    public static WordData GetWordSet(string audioId, string word)
    {
        return current?.words.FirstOrDefault(x => x.audioId == audioId && x.word == word);
    }
}

/// <summary>
/// A recording of the module: its id and its path within the module folder.
/// </summary>
[Serializable]
public class AudioData
{
    public string id;
    public string path;
}

/// <summary>
/// A word said in a recording, from start_time to end_time (milliseconds from its start).
/// </summary>
[Serializable]
public class WordData
{
    public string audioId;
    public string word;
    public int start_time;
    public int end_time;
}
