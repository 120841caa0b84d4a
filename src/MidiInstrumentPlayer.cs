/*
 * Plays a single synthesized note on an AudioSource. PlayNote asks InstrumentLookup for a stream
 * at the MIDI note's frequency and velocity, copies up to noteDuration seconds of samples into a
 * new AudioClip and plays it. It then schedules StopNote unless the note loops. isPlaying guards
 * StopNote, and PlayNote and OnValidate restart playback rather than overlap it. The setters clamp
 * their input and refresh the inspector's debug text, and the scale coroutine steps through eight
 * notes.
 */
using UnityEngine;
using System;
using RALNOFEN.Audio;
using RALNOFEN.IO.Streaming;
using RALNOFEN.Scripting.Platform;
using RALNOFEN.Audio.Midi;
using RALNOFEN.Audio.Midi.Synth;
using System.Collections.Generic;

public class MidiInstrumentPlayer : MonoBehaviour
{
    [Header("Instrument Settings")] 
    [SerializeField] 
    private ReservedSoundSet selectedInstrument;

    [Header("Pitch Control")] 
    [SerializeField] [Range(0, 127)] 
    private byte midiNote = 60; // Middle C (C4)

    [SerializeField] [Range(0, 127)] 
    private byte velocity = 80;

    [SerializeField] 
    private float noteDuration = 2.0f;

    [Header("Playback Settings")]
    [SerializeField]
    private bool playOnStart = false;

    [SerializeField]
    private bool loopNote = false;

    [Header("Debug Info")] [SerializeField] [TextArea(2, 4)]
    private string debugInfo = "";

    private AudioSource audioSource;
    private IBGCStream currentStream;
    private bool isPlaying = false;

    // Convert MIDI note to frequency (A4 = 440Hz)
    private double GetNoteFrequency(byte note)
    {
        // Equal temperament relative to note 69: note 60 gives 440 × 2^(−9/12) ≈ 261.63 Hz, and
        // every 12 steps doubles the frequency.
        return 440.0 * Math.Pow(2.0, (note - 69) / 12.0);
    }

    // Convert MIDI note to note name
    private string GetNoteName(byte note)
    {
        string[] noteNames = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
        // Octave is note / 12 − 1, so note 60 gives C4 and note 0 gives C-1.
        int octave = (note / 12) - 1;
        string name = noteNames[note % 12];
        return $"{name}{octave}";
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Set here so the clip neither starts on its own nor loops until PlayBGCStream turns
        // looping on.
        audioSource.playOnAwake = false;
        audioSource.loop = false;
    }

    void Start()
    {
        UpdateDebugInfo();

        if (playOnStart)
        {
            PlayNote();
        }
    }

    void OnValidate()
    {
        UpdateDebugInfo();

        // Only update if playing to shift pitch in real-time
        if (isPlaying && Application.isPlaying)
        {
            // Stopping first cancels the pending auto-stop, and replaying picks up the edited
            // note, velocity or instrument.
            StopNote();
            PlayNote();
        }
    }

    void UpdateDebugInfo()
    {
        double freq = GetNoteFrequency(midiNote);
        string noteName = GetNoteName(midiNote);

        debugInfo = $"Instrument: {selectedInstrument}\n" +
                    $"Note: {noteName} (MIDI {midiNote})\n" +
                    $"Frequency: {freq:F2} Hz\n" +
                    $"Velocity: {velocity}";
    }

    [ContextMenu("Play Note")]
    public void PlayNote()
    {
        // An already sounding note is stopped first, which also cancels its scheduled StopNote so
        // it cannot cut the new note short.
        if (isPlaying)
        {
            StopNote();
        }

        try
        {
            double frequency = GetNoteFrequency(midiNote);

            // Use BGC Audio Synthesizer to create the note
            currentStream = InstrumentLookup.GetNote(selectedInstrument, frequency, velocity);

            if (currentStream != null)
            {
                // Convert IBGCStream to Unity AudioClip
                PlayBGCStream(currentStream);
                // Set only after playback has started; if the lookup or clip creation throws, the
                // catch logs the message and the note counts as not playing.
                isPlaying = true;

                Debug.Log($"Playing {GetNoteName(midiNote)} ({frequency:F2} Hz) on {selectedInstrument}");

                // Auto-stop after duration
                if (!loopNote)
                {
                    // A looping note keeps sounding until StopNote is called.
                    Invoke(nameof(StopNote), noteDuration);
                }
            }
            else
            {
                Debug.LogError("Failed to create BGC stream for the selected instrument and note.");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error playing note: {e.Message}");
        }
    }

    [ContextMenu("Stop Note")]
    public void StopNote()
    {
        if (isPlaying)
        {
            audioSource.Stop();
            isPlaying = false;
            // Cancels a pending auto-stop so it cannot fire during a later note.
            CancelInvoke(nameof(StopNote));
            Debug.Log("Stopped playing note");
        }
    }

    private void PlayBGCStream(IBGCStream stream)
    {
        // Read samples from BGC stream and convert to Unity AudioClip

        int sampleRate = 44100; // Standard sample rate
        int channels = stream.Channels;

        // Read the stream data
        int totalSamples = Mathf.Min(stream.TotalSamples, (int)(noteDuration * sampleRate * channels));
        // totalSamples counts interleaved values across channels: 2 seconds of stereo caps it at 2
        // × 44100 × 2 = 176400, which makes a clip of 88200 frames at 44100 Hz.
        float[] audioData = new float[totalSamples];

        // Read samples from the stream
        stream.Read(audioData, 0, totalSamples);

        // Create Unity AudioClip
        AudioClip clip = AudioClip.Create($"MidiNote_{midiNote}", totalSamples / channels, channels, sampleRate, false);
        clip.SetData(audioData, 0);

        audioSource.clip = clip;
        audioSource.Play();

        if (loopNote)
        {
            audioSource.loop = true;
        }
    }

    public void SetInstrument(ReservedSoundSet instrument)
    {
        selectedInstrument = instrument;
        UpdateDebugInfo();
    }

    public void SetMidiNote(byte note)
    {
        // Mathf.Clamp returns an int, and values above 127, such as 200, become 127.
        midiNote = (byte)Mathf.Clamp(note, 0, 127);
        UpdateDebugInfo();
    }

    public void SetVelocity(byte vel)
    {
        velocity = (byte)Mathf.Clamp(vel, 0, 127);
        UpdateDebugInfo();
    }

    // Public method for external control
    public void PlayNoteWithParameters(ReservedSoundSet instrument, byte note, byte vel)
    {
        SetInstrument(instrument);
        SetMidiNote(note);
        SetVelocity(vel);
        PlayNote();
    }

    /// <summary>
    /// Stops playback and cancels any pending auto-stop when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        StopNote();
    }

    // Context menu options for quick testing
    [ContextMenu("Play Middle C")]
    public void PlayMiddleC()
    {
        // Uses the current instrument and velocity, and leaves midiNote at 60 afterwards.
        PlayNoteWithParameters(selectedInstrument, 60, velocity);
    }

    [ContextMenu("Play C Major Scale")]
    public void PlayCMajorScale()
    {
        StartCoroutine(PlayScaleCoroutine());
    }

    /// <summary>
    /// Each of the eight notes sounds for 0.5 s with a 0.1 s gap, about 4.8 s in all, and midiNote
    /// ends at 72.
    /// </summary>
    private System.Collections.IEnumerator PlayScaleCoroutine()
    {
        // C Major scale: C, D, E, F, G, A, B, C
        byte[] scale = { 60, 62, 64, 65, 67, 69, 71, 72 };

        foreach (byte note in scale)
        {
            SetMidiNote(note);
            PlayNote();
            yield return new WaitForSeconds(0.5f);
            StopNote();
            yield return new WaitForSeconds(0.1f);
        }
    }
}
