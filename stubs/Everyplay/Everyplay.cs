// Everyplay SDK (device-like, plain stand-in): recording is unsupported (unless UnityStandIn.EveryplayDevice says so: then it only holds the recording flag) and nothing is recorded or shown; the metadata set is held and printed; MakeRequest reaches only the web API stand-in UnityStandIn.EveryplayApi.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    public delegate void RecordingStartedDelegate();
    public delegate void RecordingStoppedDelegate();
    public delegate void UploadDidCompleteDelegate(int videoId);
    public delegate void UploadDidProgressDelegate(int videoId, float progress);

    public static event ReadyForRecordingDelegate ReadyForRecording;
    public static event RecordingStartedDelegate RecordingStarted;
    public static event RecordingStoppedDelegate RecordingStopped;
    public static event UploadDidCompleteDelegate UploadDidComplete;
    public static event UploadDidProgressDelegate UploadDidProgress;

    public static bool IsRecording { get; private set; }
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    public static void Initialize() { if (UnityStandIn.EveryplayDevice.Supported && ReadyForRecording != null) ReadyForRecording(true); }
    public static bool IsSupported() { return UnityStandIn.EveryplayDevice.Supported; }
    public static bool IsRecordingSupported() { return UnityStandIn.EveryplayDevice.Supported; }

    public static void StartRecording()
    {
        if (!UnityStandIn.EveryplayDevice.Supported) { Debug.Log("[Everyplay] recording is not supported"); return; }
        IsRecording = true;
        if (RecordingStarted != null) RecordingStarted();
    }

    public static void StopRecording()
    {
        if (!IsRecording) return;
        IsRecording = false;
        if (RecordingStopped != null) RecordingStopped();
    }

    internal static void Reset() { IsRecording = false; Metadata.Clear(); ReadyForRecording = null; RecordingStarted = null; RecordingStopped = null; UploadDidComplete = null; UploadDidProgress = null; }

    public static void Show() { }
    public static void ShowSharingModal() { }
    public static void PlayLastRecording() { }

    public static void SetMetadata(string key, object val) { Metadata[key] = val; Debug.Log("[Everyplay] metadata " + key + " = " + val); }
    public static void SetLowMemoryDevice(bool state) { }
    public static void SetDisableSingleCoreDevices(bool state) { }
    public static void SetMaxRecordingMinutesLength(int minutes) { }

    public static void MakeRequest(string method, string url, Dictionary<string, object> data, Action<string> successCallback, Action<string> errorCallback)
    {
        string answer = url.StartsWith(UnityStandIn.EveryplayApi.Address) && UnityStandIn.EveryplayApi.Answer != null ? UnityStandIn.EveryplayApi.Answer(url) : null;
        if (answer != null) successCallback(answer);
        else errorCallback("no network (stand-in)");
    }
}

namespace UnityStandIn
{
    /// <summary>The Everyplay web API stand-in at Address: a test or the player answers a request URL with a JSON string (null: the request fails). Other addresses are never reached.</summary>
    public static class EveryplayApi
    {
        public const string Address = "http://everyplay.standin/";
        public static Func<string, string> Answer;
    }
}
