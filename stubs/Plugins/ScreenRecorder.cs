// Stand-in for a screen-recording plug-in: records the play, keeps each recording's metadata.
using System;
using System.Collections.Generic;

public static class ScreenRecorder
{
	// Host: whether this device can record.
	public static bool IsSupported = true;
	public static readonly List<Dictionary<string, object>> Recordings = new List<Dictionary<string, object>>();
	// What was shown: "videos" or "last recording".
	public static readonly List<string> Shown = new List<string>();

	// The running recording's metadata, or after it stops the last recording's.
	static Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static bool IsRecording { get; private set; }

	public static void StartRecording()
	{
		if (!IsSupported || IsRecording)
		{
			Console.WriteLine(IsRecording ? "[video] already recording" : "[video] recording not supported");
			return;
		}
		IsRecording = true;
		metadata = new Dictionary<string, object>();
		Console.WriteLine("[video] recording started");
	}

	public static void StopRecording()
	{
		if (!IsRecording) { Console.WriteLine("[video] not recording"); return; }
		IsRecording = false;
		Recordings.Add(metadata);
		Console.WriteLine("[video] recording stopped, " + Recordings.Count + " kept");
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
		Console.WriteLine("[video] metadata " + key + ": " + value);
	}

	public static void ShowVideos()
	{
		Shown.Add("videos");
		Console.WriteLine("[video] videos window, " + Recordings.Count + " recordings");
	}

	public static void PlayLastRecording()
	{
		if (Recordings.Count == 0) { Console.WriteLine("[video] no recording to play"); return; }
		Shown.Add("last recording");
		Console.WriteLine("[video] playing the last recording");
	}

	public static void Reset()
	{
		IsSupported = true;
		IsRecording = false;
		Recordings.Clear();
		Shown.Clear();
		metadata = new Dictionary<string, object>();
	}
}
