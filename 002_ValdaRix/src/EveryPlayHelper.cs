/*
 * Wraps the static Everyplay recording API in a singleton that mirrors its state in local flags
 * and lets callers start, pause and stop recordings. Everyplay's RecordingStarted,
 * RecordingStopped and ReadyForRecording events, subscribed after the instance registers and
 * removed in OnDestroy, update those flags and fire the matching listener lists. Calls that arrive
 * too early are parked on those lists: a start waits for readiness, and a stop waits for the next
 * recording start. At load, a short recording is started and then stopped.
 */
using UnityEngine;
using ValdaRix.Singletons;
using ValdaRix.Extensions;

public class EveryPlayHelper : CodeGeneratedSingleton
{
    /// <summary>
    /// Set by ReadyForRecording; StartRecording also accepts Everyplay.IsRecordingSupported() when
    /// this is still false.
    /// </summary>
    private bool isRecordingReady;
    private bool isRecording;
    private bool isPaused;

    private readonly EventListenersWithSenders isRecordingReadyListener = new EventListenersWithSenders();
    private readonly EventListenersWithSenders onStartRecording = new EventListenersWithSenders();
    private readonly EventListenersWithSenders onStopRecording = new EventListenersWithSenders();

    protected override bool DontDestroySingleton
    {
        get
        {
            return true;
        }
    }

    public static EveryPlayHelper Instance
    {
        get
        {
            return GetSynchronousCodeGeneratedInstance<EveryPlayHelper>();
        }
    }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();

        // These are static events, so the handlers must be removed in OnDestroy or the destroyed
        // instance would stay referenced.
        Everyplay.RecordingStarted += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;
        Everyplay.ReadyForRecording += ReadyForRecording;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Everyplay.RecordingStarted -= RecordingStarted;
        Everyplay.RecordingStopped -= RecordingStopped;
        Everyplay.ReadyForRecording -= ReadyForRecording;
    }

    private void ReadyForRecording(bool isReady)
    {
        isRecordingReady = isReady;
        // Listeners waiting for readiness, such as a deferred StartRecording, run only on a true
        // report.
        if (isReady)
        {
            isRecordingReadyListener.NotifyListeners();
        }
    }

    private void RecordingStopped()
    {
        isPaused = false;
        isRecording = false;
        onStopRecording.NotifyListeners();
    }

    private void RecordingStarted()
    {
        isPaused = false;
        isRecording = true;
        onStartRecording.NotifyListeners();
    }

    public void StartRecording()
    {
        if (isRecordingReady || Everyplay.IsRecordingSupported())
        {
            // Both the local flag and Everyplay are checked so a start is not issued twice. If a
            // recording is already running, it is resumed only when paused; otherwise the call
            // does nothing.
            if (!isRecording && !Everyplay.IsRecording())
            {
                Everyplay.StartRecording();
            }
            else if (isPaused || Everyplay.IsPaused())
            {
                Everyplay.ResumeRecording();
            }
        }
        else
        {
            // Neither ready nor supported yet, so this method is queued to run again when
            // ReadyForRecording reports true.
            isRecordingReadyListener.AddListenerWithSender(this, StartRecording, true);
        }
    }

    public void StopRecording(object sender, int levelNumber)
    {
        if (isRecording || Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
            if (levelNumber > 0)
            {
                Everyplay.SetMetadata("level_number", levelNumber);
            }
        }
        else
        {
            // Nothing is recording yet, so the stop is deferred until the next start and then
            // replayed with this helper as sender and the same level number.
            onStartRecording.AddListenerWithSender(sender, () => StopRecording(this, levelNumber), true);
        }
    }

    public void PauseRecording()
    {
        if (isRecording || Everyplay.IsRecording())
        {
            Everyplay.PauseRecording();
            // Cleared again by the RecordingStarted and RecordingStopped handlers.
            isPaused = true;
        }
    }

    [RuntimeInitializeOnLoadMethod]
    protected static void InitializeEveryplayOnStartup()
    {
        Everyplay.SetDisableSingleCoreDevices(true);

        Everyplay.SetLowMemoryDevice(false);

        Everyplay.SetMaxRecordingMinutesLength(1);

        // Starts a recording and schedules a stop through WaitAndDo; passing 0 as the level skips
        // the metadata.
        Instance.StartRecording();
        Instance.WaitAndDo(1, () => Instance.StopRecording(Instance, 0));
    }
}
