// Stand-in for the native rate-us popup plugin: Start shows nothing here; it logs the popup and keeps
// it as the open one, and a test answers it as a tap would.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs {
    internal static MobileNativeRateUs open;
    readonly string title, message;
    string appleId, androidAppUrl;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message) {
        this.title = title;
        this.message = message;
    }

    public void SetAppleId(string id) { appleId = id; }
    public void SetAndroidAppUrl(string url) { androidAppUrl = url; }

    public void Start() {
        open = this;
        Debug.Log("Rate popup: " + title + " " + message + " (" + androidAppUrl + ", " + appleId + ")");
    }

    internal void Answer(MNDialogResult result) {
        open = null;
        OnComplete?.Invoke(result);
    }
}
