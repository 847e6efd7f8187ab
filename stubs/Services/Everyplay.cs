// Stand-in for the Everyplay gameplay-recording SDK: the recording state really toggles and its events fire, each start, pause, resume, stop and metadata is printed; nothing is captured.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    /// <summary>Every call, one line each ("StartRecording", "SetMetadata level_number=3").</summary>
    public static readonly List<string> Calls = new List<string>();

    private static bool recording;
    private static bool paused;

    // A reset (a new run of the app) also drops the listeners of the run before.
    static Everyplay() => EngineHost.ResetDone += () =>
    {
        Calls.Clear();
        recording = paused = false;
        RecordingStarted = RecordingStopped = null;
        ReadyForRecording = null;
    };

    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<bool> ReadyForRecording;

    public static bool IsRecordingSupported() => true;
    public static bool IsRecording() => recording;
    public static bool IsPaused() => paused;

    public static void StartRecording()
    {
        Calls.Add("StartRecording");
        Debug.Log("Everyplay: start recording" + (recording ? " (already recording)" : ""));
        if (recording) return;
        recording = true;
        paused = false;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        Calls.Add("StopRecording");
        Debug.Log("Everyplay: stop recording" + (recording ? "" : " (not recording)"));
        if (!recording) return;
        recording = false;
        paused = false;
        RecordingStopped?.Invoke();
    }

    public static void PauseRecording()
    {
        Calls.Add("PauseRecording");
        Debug.Log("Everyplay: pause recording");
        paused = recording;
    }

    public static void ResumeRecording()
    {
        Calls.Add("ResumeRecording");
        Debug.Log("Everyplay: resume recording");
        paused = false;
    }

    /// <summary>Everyplay's own player; nothing was captured, so it only prints a line.</summary>
    public static void PlayLastRecording()
    {
        Calls.Add("PlayLastRecording");
        Debug.Log("Everyplay: playing the last recording");
    }

    public static void SetMetadata(string key, object value)
    {
        Calls.Add("SetMetadata " + key + "=" + value);
        Debug.Log("Everyplay: metadata " + key + "=" + value);
    }
    public static void SetDisableSingleCoreDevices(bool disable) => Calls.Add("SetDisableSingleCoreDevices " + disable);
    public static void SetLowMemoryDevice(bool lowMemory) => Calls.Add("SetLowMemoryDevice " + lowMemory);
    public static void SetMaxRecordingMinutesLength(int minutes) => Calls.Add("SetMaxRecordingMinutesLength " + minutes);
}
