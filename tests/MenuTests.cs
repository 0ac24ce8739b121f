using System.IO;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menu tests drive the scene through taps on named buttons and check the log, saved settings and
/// opened links.
/// </summary>
public class MenuTests {

    [Fact]
    public void MenuCubeTurnsOneFaceAtATimeAndPlayThrowsIt() {
        Play.Menu();
        Play.Run(1.1f);
        MenuControls cube = Object.FindObjectOfType<MenuControls>();
        Assert.False(cube.playfabIDText.enabled || cube.versionText.enabled);
        // A left tap sets the light blue splat and reveals the id and version texts; a later right
        // tap hides the id text again.
        Scenes.Tap(Scenes.left);
        Assert.Equal(cube.lightBlue, cube.splatPS.startColor);
        Assert.True(cube.playfabIDText.enabled && cube.versionText.enabled);
        Scenes.Tap(Scenes.right);
        // Each right tap turns the cube 90 degrees and needs 0.6 s to finish.
        Play.Run(0.6f);
        Assert.Equal(90, cube.transform.localEulerAngles.y, 3);
        Assert.Equal(1, cube.splatPS.plays);
        Scenes.Tap(Scenes.right);
        Assert.Equal(cube.green, cube.splatPS.startColor);
        Assert.False(cube.playfabIDText.enabled);
        Play.Run(0.6f);
        Scenes.Tap(Scenes.right);
        Assert.Equal(cube.purple, cube.splatPS.startColor);
        Play.Run(0.6f);
        Assert.Equal(270, cube.transform.localEulerAngles.y, 3);

        // Play makes the cube's rigidbody dynamic, and the gameplay scene follows within 0.6 s.
        Scenes.Tap(Scenes.play);
        Assert.False(cube.rb.isKinematic);
        Play.Run(0.6f);
        Assert.Equal(Scenes.Gameplay, Play.Scene);
    }

    [Fact]
    public void StoreDataIsRemovedAndGooglePlaySignsOut() {
        Play.Menu();
        // DeleteUnityIAP must remove the whole purchasing folder under dataPath, not just its
        // files.
        string store = Path.Combine(Host.dataPath, "Unity", "UnityPurchasing");
        Directory.CreateDirectory(store);
        Object.FindObjectOfType<MenuControls>().DeleteUnityIAP();
        Assert.False(Directory.Exists(store));

        PlayGamesPlatform.acceptedUser = "ann";
        Controller.control.StartGooglePlayServices();
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Object.FindObjectOfType<MenuControls>().SignOutGP();
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
    }

    [Fact]
    public void SettingsTogglesApplyAndSave() {
        Play.Menu();
        SettingsCanvas settings = Object.FindObjectOfType<SettingsCanvas>();
        AudioMixer mixer = MusicController.mc.muteSnapshot.audioMixer;
        // Each toggle takes effect on the mixer or audio source at once and is saved in the same
        // step.
        settings.musicToggle.isOn = false;
        Assert.Same(MusicController.mc.muteSnapshot, mixer.current);
        Assert.False(Play.Saved.music);
        settings.SFXToggle.isOn = false;
        Assert.True(AudioController.ac.audioSource.mute);
        Assert.False(Play.Saved.sfx);
        settings.musicToggle.isOn = true;
        Assert.Same(MusicController.mc.menuSnapshot, mixer.current);
        Assert.True(Play.Saved.music);

        // After a relaunch the toggles come back from the save, and restoring them must not play
        // the toggle sound.
        Play.Start(relaunch: true);
        Host.Load(Scenes.Menu);
        Play.Run(0.1f);
        settings = Object.FindObjectOfType<SettingsCanvas>();
        Assert.True(settings.musicToggle.isOn);
        Assert.False(settings.SFXToggle.isOn);
        Assert.Empty(AudioController.ac.audioSource.oneShots);
    }

    [Fact]
    public void RestorePurchasesAnswersPerPlatform() {
        Play.Menu();
        SettingsCanvas settings = Object.FindObjectOfType<SettingsCanvas>();
        // Restore first fails until purchasing is initialized, then is refused on LinuxPlayer and
        // only goes ahead once the platform reads as iPhone.
        settings.RestorePurchases();
        Assert.Contains("RestorePurchases FAIL. Not initialized.", Play.log.ToString());
        UnityIAPManager.manager.InitializePurchasing();
        settings.RestorePurchases();
        Assert.Contains("Not supported on this platform. Current = LinuxPlayer", Play.log.ToString());
        Host.platform = RuntimePlatform.IPhonePlayer;
        settings.RestorePurchases();
        Assert.Contains("RestorePurchases continuing: True", Play.log.ToString());
    }

    [Fact]
    public void PressedButtonsSlideSoundAndActOnlyWhilePressed() {
        Play.Menu();
        PressButtonEffect twitter = Play.Find<PressButtonEffect>("VexentoTwitterButton");
        // Called directly, without the button held, the link must not open.
        twitter.OpenVexentoTwitter();
        Assert.Null(Application.openedURL);
        Scenes.Tap(twitter.GetComponent<Button>());
        Assert.Equal("https://twitter.com/Vexento", Application.openedURL);
        // Press plays the down sound first and release plays the up sound next.
        Assert.Same(AudioController.ac.buttonDownSFX, AudioController.ac.audioSource.oneShots[0]);
        Play.Run(0.3f);
        // Held for 0.3 s, the button has slid down to -10.
        Assert.Equal(-10, twitter.GetComponent<RectTransform>().anchoredPosition.y, 3);
        twitter.ExitButton(0);
        Assert.False(twitter.over);
        Assert.Same(AudioController.ac.buttonUpSFX, AudioController.ac.audioSource.oneShots[1]);

        Scenes.Tap(Play.Find<Button>("VexentoYoutubeButton"));
        Assert.StartsWith("https://www.youtube.com/channel/", Application.openedURL);
        Scenes.Tap(Play.Find<Button>("IxvaRenTwitterButton"));
        Assert.Equal("https://www.twitter.com/ExampleStudio", Application.openedURL);
        CanvasController.cc.OpenAppStore();
        Assert.StartsWith("https://play.google.com/store/apps/details", Application.openedURL);
        // On this platform the social title reads Google Play.
        Assert.Equal("Google Play", Play.Find<Text>("SocialTitle").text);
        Assert.Equal("Tutorial", Play.Find<Text>("PlatformLabel").text);
    }

    [Fact]
    public void LeaderboardsAndAchievementsAskForSignInFirst() {
        Play.Menu();
        PlayGamesPlatform.Activate();
        // Without an accepted user the leaderboard tap only logs a failed sign-in.
        Scenes.Tap(Play.Find<Button>("LeaderboardsButton"));
        Assert.Contains("Google Play: sign-in failed", Play.log.ToString());
        PlayGamesPlatform.acceptedUser = "ann";
        // The first tap after an account is available only signs in; the panels open on later
        // taps.
        Scenes.Tap(Play.Find<Button>("AchievementsButton"));
        Assert.DoesNotContain("Google Play: achievements", Play.log.ToString());
        Scenes.Tap(Play.Find<Button>("AchievementsButton"));
        Scenes.Tap(Play.Find<Button>("LeaderboardsButton"));
        Assert.Contains("Google Play: achievements", Play.log.ToString());
        Assert.Contains("Google Play: leaderboards", Play.log.ToString());
    }

    [Fact]
    public void TutorialButtonAndLoadLevelOpenTheRun() {
        Play.Menu();
        Controller.control.TUTORIAL = false;
        // The tutorial button starts a tutorial run even though the saved flag was cleared.
        Scenes.Tap(Scenes.tutorial);
        Play.Run(0.04f);
        Assert.Equal(Scenes.Gameplay, Play.Scene);
        Assert.True(LevelController.lc.TUTORIAL);
        Host.Load(Scenes.Menu);
        Play.Run(0.04f);
        CanvasController.cc.LoadLevel(Scenes.Splash);
        Play.Run(0.02f);
        Assert.Equal(Scenes.Splash, Play.Scene);
    }

    [Fact]
    public void RemoveAdsLabelShowsNoConnectionWithoutAStore() {
        Play.Menu();
        Play.Run(0.1f);
        RemoveAdsButton button = Object.FindObjectOfType<RemoveAdsButton>();
        // Without an initialized store the label reads "No Connection", and the button has no
        // press effect.
        Assert.Equal("No Connection", button.t.text);
        Assert.Null(button.GetComponent<PressButtonEffect>());
    }

    [Fact]
    public void RemoveAdsTypesItsMessageThenThePriceAndOnlyAPaidPurchaseRemovesAds() {
        Play.Start();
        // The price must be set before login and store setup so that the label can fetch it.
        UnityPurchasing.prices["remove_ads_product_id"] = "$0.99";
        PlayFabManager.manager.LoginAndroidDeviceID();
        UnityIAPManager.manager.InitializePurchasing();
        Host.Load(Scenes.Menu);
        Play.Run(0.6f);
        RemoveAdsButton button = Object.FindObjectOfType<RemoveAdsButton>();
        // At 0.6 s the label shows only a leading part of "Remove Ads"; the full text is there by
        // 1.6 s and the price by 4.7 s.
        Assert.StartsWith(button.t.text, "Remove Ads");
        Assert.NotEqual("Remove Ads", button.t.text);
        Play.Run(1);
        Assert.Equal("Remove Ads", button.t.text);
        Play.Run(3.1f);
        Assert.Equal("$0.99", button.t.text);

        // A purchase that is not paid leaves removeAds off.
        Scenes.Tap(button.GetComponent<Button>());
        Assert.False(Controller.control.removeAds);
        UnityPurchasing.nextPurchasePaid = true;
        Scenes.Tap(button.GetComponent<Button>());
        Assert.True(Controller.control.removeAds);
        Assert.True(Play.Saved.removeAds);
        Assert.Equal("Purchased", button.t.text);
        Play.Run(0.02f);
        int logged = Play.log.ToString().Length;
        // Once bought, a further tap must not start another purchase.
        Scenes.Tap(button.GetComponent<Button>());
        Assert.DoesNotContain("Purchasing product", Play.log.ToString().Substring(logged));
    }

    [Fact]
    public void FacebookLogsInOnTheFirstTapAndInvitesOnTheNext() {
        Play.Menu();
        Assert.True(FB.IsInitialized);
        Button facebook = Play.Find<Button>("FacebookButton");
        // Without an accepted user the first tap leaves the login failed.
        Scenes.Tap(facebook);
        Assert.False(FB.IsLoggedIn);
        FB.acceptedUser = "1234";
        Scenes.Tap(facebook);
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("1234", Play.log.ToString());
        // Once logged in, a tap sends the invite instead of logging in again.
        Scenes.Tap(facebook);
        Assert.Contains("Facebook: request \"Invite your friends to join the fun!\"", Play.log.ToString());
        // Facebook hiding the game pauses time at 0 and showing it again restores 1.
        FB.onHideUnity(false);
        Assert.Equal(0, Time.timeScale);
        FB.onHideUnity(true);
        Assert.Equal(1, Time.timeScale);
    }
}
