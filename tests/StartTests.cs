/*
 * Launches the app with Play.Start, optionally under a simulated network mode (Refuses, Answers or
 * Holds) that applies only inside its using block, and checks the start-up flow: service readiness
 * flags, the menu load, the saved settings file and relaunch counting, backend login and tuning,
 * and the loading screen. Backend behaviour comes from the static tables on PlayFabClientAPI,
 * which a test fills before calling the login.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StartTests {

    [Fact]
    public void OfflineStartSetsAllFourChecksAndOpensTheMenu() {
        using (Play.Network(Play.Web.Refuses)) {
            Play.Start();
            Assert.True(Play.Until(() => Play.Scene == Scenes.Menu));
        }
        // With the network refused, all four check flags are still set and the menu opens, though
        // neither ads nor purchasing initialised.
        Assert.True(Connections.adsCheck && Connections.purchasingCheck && Connections.gameAccountCheck && Connections.playfabCheck);
        Assert.False(Connections.check.internetConnection);
        Assert.False(Advertisement.isInitialized);
        Assert.False(UnityIAPManager.manager.IsInitialized());
    }

    [Fact]
    public void OnlineStartWaitsForEachServiceThenOpensTheMenu() {
        using (Play.Network(Play.Web.Answers)) {
            Play.Start();
            Assert.True(Play.Until(() => Play.Scene == Scenes.Menu));
        }
        Assert.True(Connections.check.internetConnection);
        Assert.True(Advertisement.isInitialized);
        Assert.True(UnityIAPManager.manager.IsInitialized());
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Equal(PlayFabClientAPI.session, PlayFabManager.manager.PlayFabId);
    }

    [Fact]
    public void MenuRechecksTheStoreAndGameplayTheAds() {
        // Starts offline so that neither ads nor purchasing are initialised before the later scene
        // loads.
        using (Play.Network(Play.Web.Refuses)) {
            Play.Start();
            Assert.True(Play.Until(() => Play.Scene == Scenes.Menu));
        }
        using (Play.Network(Play.Web.Answers)) {
            // With the network up, loading the menu initialises purchasing but not ads; ads
            // initialise once the gameplay scene loads.
            Host.Load(Scenes.Menu);
            Assert.True(Play.Until(() => UnityIAPManager.manager.IsInitialized()));
            Assert.False(Advertisement.isInitialized);
            Host.Load(Scenes.Gameplay);
            Assert.True(Play.Until(() => Advertisement.isInitialized));
        }
    }

    [Fact]
    public void SettingsFileKeepsTheSixValuesAndCountsLaunches() {
        Play.Start();
        Controller c = Controller.control;
        // A fresh start uses the defaults, with a saved session count of 0.
        Assert.True(c.TUTORIAL && c.initialLearning && c.music && c.sfx);
        Assert.Equal(0, Play.Saved.sessionCount);
        c.music = c.sfx = false;
        c.adCounter = 3;
        c.removeAds = c.hasRated = true;
        c.sessionCount = 6;
        c.Save();

        // After the relaunch TUTORIAL and initialLearning are false, the six saved values persist,
        // and the session count goes from 6 to 7, both in memory and on disk.
        Play.Start(relaunch: true);
        c = Controller.control;
        Assert.False(c.TUTORIAL || c.initialLearning || c.music || c.sfx);
        Assert.True(c.removeAds && c.hasRated);
        Assert.Equal(3, c.adCounter);
        Assert.Equal(7, c.sessionCount);
        Assert.Equal(7, Play.Saved.sessionCount);
    }

    [Fact]
    public void DamagedSettingsFileFallsBackToTheDefaults() {
        Play.Start();
        // Writes truncated JSON over the settings file so the next launch cannot read it.
        File.WriteAllText(Path.Combine(Host.dataPath, "sd.dat"), "{\"music\": fals");
        Play.Start(relaunch: true);
        Assert.True(Controller.control.TUTORIAL && Controller.control.music);
        Assert.Equal(0, Controller.control.sessionCount);
        // The defaults are used and saved back to the file.
        Assert.True(Play.Saved.music);
    }

    [Fact]
    public void BackendLoginLoadsInventoryAndTuningThenNewsAndName() {
        Play.Start();
        // Maps this device to player P1 with one inventory item, three tuning values and one news
        // item.
        PlayFabClientAPI.players["android:" + SystemInfo.deviceUniqueIdentifier] = "P1";
        PlayFabClientAPI.inventories["P1"] = new List<ItemInstance> { new ItemInstance() };
        PlayFabClientAPI.titleData["adFrequency"] = "3";
        PlayFabClientAPI.titleData["megaCombo"] = "12";
        PlayFabClientAPI.titleData["r_final_time_between_boxes"] = "0.75";
        PlayFabClientAPI.news.Add(new TitleNewsItem { Title = "Update", Body = "New tracks" });
        PlayFabManager manager = PlayFabManager.manager;

        manager.LoginAndroidDeviceID();
        Assert.Equal("P1", manager.PlayFabId);
        // Having an inventory item turns on removeAds, and the title data strings are parsed into
        // the Controller fields.
        Assert.True(Controller.control.removeAds);
        Assert.Equal(3, Controller.control.adFrequency);
        Assert.Equal(12, Controller.control.megaComboTarget);
        Assert.Equal(0.75f, Controller.control.r_final_time_between_boxes);
        Assert.True(Connections.playfabCheck);

        Text title = new GameObject("Title").AddComponent<Text>(), body = new GameObject("Body").AddComponent<Text>();
        manager.GetNews(title, body);
        Assert.Equal("New tracks", body.text);
        // Changing the display name updates both the manager and the backend's record for P1.
        manager.UpdateDisplayName("Ann");
        Assert.Equal("Ann", manager.DisplayName);
        Assert.Equal("Ann", PlayFabClientAPI.displayNames["P1"]);
    }

    [Fact]
    public void TitleDataFloatsParseTheSameUnderACommaLocale() {
        Play.Start();
        PlayFabClientAPI.titleData["cm_final_time_between_boxes"] = "0.25";
        // Under de-DE, where the decimal separator is a comma, "0.25" must still parse as 0.25.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        PlayFabManager.manager.LoginAndroidDeviceID();
        Assert.Equal(0.25f, Controller.control.cm_final_time_between_boxes);
    }

    [Fact]
    public void FailedBackendCallsAreLoggedAndTheLoginWaitsForAToken() {
        Play.Start();
        PlayFabManager manager = PlayFabManager.manager;
        // An empty token is rejected and logged, and PlayFabId stays empty until a login succeeds.
        manager.LoginWithFacebook("");
        Assert.Contains("Invalid Facebook access token", Play.log.ToString());
        Assert.Equal("", manager.PlayFabId);
        manager.LoginWithFacebook("fb-token");
        Assert.NotEmpty(manager.PlayFabId);

        // The field-level details of an error are written to the log.
        PlayFabErrorHandler.HandlePlayFabError(new PlayFabError {
            ErrorMessage = "Bad request",
            ErrorDetails = new Dictionary<string, List<string>> { { "DisplayName", new List<string> { "too short" } } }
        });
        Assert.Contains("ErrorInfo: too short", Play.log.ToString());

        string token = null;
        // Without a signed-in user the wait logs a message and gives no token.
        manager.StartCoroutine(manager.waitForToken(t => token = t));
        Assert.Contains("user not logged in", Play.log.ToString());
        PlayGamesPlatform.acceptedUser = "ann";
        PlayGamesPlatform.Instance.localUser.Authenticate(ok => { });
        // Once the user is signed in, the callback has received the token by the time
        // StartCoroutine returns.
        manager.StartCoroutine(manager.waitForToken(t => token = t));
        Assert.Equal("gp-token-ann", token);
    }

    [Fact]
    public void LoadingScreenShowsANewTipEachTimeAndFourCaptions() {
        // Holds keeps every network call pending, so the app stays on the splash screen.
        using (Play.Network(Play.Web.Holds)) {
            Play.Start();
            Text tip = Play.Find<Text>("Tip"), caption = Play.Find<Text>("Loading");
            Assert.Equal("Creating Menu...", caption.text);
            var captions = new List<string>();
            string last = null;
            Play.Run(1.1f);
            // Sampled every 2.3 s, the tip changes each time while the caption goes through four
            // distinct texts in order.
            for (int i = 0; i < 8; i++) {
                Assert.NotEqual(last, tip.text);
                last = tip.text;
                if (!captions.Contains(caption.text)) captions.Add(caption.text);
                Play.Run(2.3f);
            }
            Assert.Equal(new[] { "Creating Menu...", "Generating Cubes...", "Loading Music...", "Loading Leaderboards..." }, captions);
            Assert.Equal(Scenes.Splash, Play.Scene);
        }
    }
}
