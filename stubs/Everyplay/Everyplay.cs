// Stand-in for the Everyplay plug-in's static Everyplay API (global namespace): a recorder that is
// supported and ready, records between StartRecording and StopRecording (game time), keeps the
// metadata of the last recording and counts the recordings made and shared. Cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);

	static bool recording;
	static float recordingStart;

	// Length in seconds of the last finished recording, the recordings finished, the ones shared.
	public static float RecordedLength { get; private set; }
	public static int RecordingsMade { get; private set; }
	public static int SharedCount { get; private set; }
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

	static Everyplay()
	{
		EngineHost.Resetting += () =>
		{
			recording = false;
			RecordedLength = 0;
			RecordingsMade = SharedCount = 0;
			Metadata.Clear();
		};
	}

	// The recorder is always ready, so a new handler is told so at once (and never again).
	public static event ReadyForRecordingDelegate ReadyForRecording
	{
		add { value(true); }
		remove { }
	}

	public static bool IsSupported()
	{
		return true;
	}

	public static bool IsReadyForRecording()
	{
		return true;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	// A new recording replaces the last one and its metadata.
	public static void StartRecording()
	{
		if (recording)
			return;
		recording = true;
		recordingStart = Time.time;
		Metadata.Clear();
	}

	public static void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		RecordedLength = Time.time - recordingStart;
		RecordingsMade++;
	}

	public static void SetMetadata(string key, object val)
	{
		Metadata[key] = val;
	}

	// Shares the last finished recording.
	public static void ShowSharingModal()
	{
		if (RecordingsMade > 0)
			SharedCount++;
	}
}
