// Stand-in for the Everyplay video recording SDK: it is the recorder here, so IsSupported answers
// true; each call logs what it was asked.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay {
    internal static List<string> asked = new List<string>();

    static void Ask(string what) {
        asked.Add(what);
        Debug.Log("Everyplay: " + what);
    }

    public static bool IsSupported() { return true; }
    public static void SetMaxRecordingMinutesLength(int minutes) { Ask("max minutes " + minutes); }
    public static void StartRecording() { Ask("start recording"); }
    public static void StopRecording() { Ask("stop recording"); }
    public static void PauseRecording() { Ask("pause recording"); }
    public static void ResumeRecording() { Ask("resume recording"); }
    public static void SetMetadata(string key, object val) { Ask("metadata " + key + " = " + val); }
    public static void TakeThumbnail() { Ask("thumbnail"); }
    public static void ShowSharingModal() { Ask("sharing modal"); }
}
