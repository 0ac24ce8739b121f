using System.Collections;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class EffectsTests {

    [Fact]
    public void MusicFollowsTheSceneWhileMusicIsOn() {
        Play.Menu();
        MusicController mc = MusicController.mc;
        Assert.Same(mc.menuMusic, mc.audioSource.clip);
        Assert.True(mc.audioSource.isPlaying);
        Assert.Same(mc.menuSnapshot, mc.menuSnapshot.audioMixer.current);
        // The tutorial flag is still on here, so gameplay keeps the menu clip and only swaps the
        // mixer to the tutorial snapshot.
        Host.Load(Scenes.Gameplay);
        Assert.Same(mc.tutorialSnapshot, mc.menuSnapshot.audioMixer.current);
        Assert.Same(mc.menuMusic, mc.audioSource.clip);
        // With the tutorial off, the next gameplay load must pick one of the game tracks and the
        // gameplay snapshot.
        Controller.control.TUTORIAL = false;
        Host.Load(Scenes.Gameplay);
        Assert.Contains(mc.audioSource.clip, mc.gameMusic);
        Assert.Same(mc.gameplaySnapshot, mc.menuSnapshot.audioMixer.current);
        mc.EndPanelSnapshot();
        Assert.Same(mc.endPanelSnapshot, mc.menuSnapshot.audioMixer.current);
        // The last snapshot call wins: going to the menu and straight back leaves the gameplay
        // snapshot current.
        mc.TransitionToMenu();
        mc.GameplaySnapshot();
        Assert.Same(mc.gameplaySnapshot, mc.menuSnapshot.audioMixer.current);

        // With music off, every later snapshot request lands on the mute snapshot, and loading the
        // menu keeps the game clip rather than switching back.
        Controller.control.music = false;
        mc.FadeToMute();
        Host.Load(Scenes.Menu);
        mc.EndPanelSnapshot();
        mc.TransitionToMenu();
        Assert.Same(mc.muteSnapshot, mc.menuSnapshot.audioMixer.current);
        Assert.Contains(mc.audioSource.clip, mc.gameMusic);
    }

    [Fact]
    public void SoundEffectsPlayOnlyWhileSfxIsOn() {
        Play.Menu();
        AudioController ac = AudioController.ac;
        AudioClip splat = Object.FindObjectOfType<MenuControls>().splatSFX;
        ac.PlaySFX(splat);
        ac.PlayToggleSFX();
        // Only the two sounds played before sfx is turned off may be recorded; the splat and both
        // button sounds after it must stay silent.
        Controller.control.sfx = false;
        ac.PlaySFX(splat);
        ac.PlayButtonDownSFX();
        ac.PlayButtonUpSFX();
        Assert.Equal(new[] { splat, ac.toggleSFX }, ac.audioSource.oneShots);
    }

    [Fact]
    public void CameraEffectsSwitchFlashShakeAndDrawTheScreenMaterial() {
        Play.Gameplay();
        // One short frame lets the camera set up its depth mode and screen material before they
        // are read.
        Play.Run(0.02f);
        Camera cam = Camera.main;
        MainCamera mc = MainCamera.mc;
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        Assert.Same(cam.GetComponent<CustomImageEffect>().effectMaterial, World.screen.material);
        mc.ToggleTV(true);
        mc.ToggleVig(true);
        Assert.True(cam.GetComponent<CC_AnalogTV>().enabled && cam.GetComponent<CC_FastVignette>().enabled);
        mc.ToggleTV(false);
        mc.ToggleVig(false);
        Assert.False(cam.GetComponent<CC_AnalogTV>().enabled || cam.GetComponent<CC_FastVignette>().enabled);

        mc.ChangeToBlack();
        // The flash shows white at once and restores the colour set before it (black) within 0.12
        // s.
        mc.CameraFlash();
        Assert.True(cam.backgroundColor == mc.white);
        Play.Run(0.12f);
        Assert.True(cam.backgroundColor == mc.black);
        mc.ChangeToBlue();
        Assert.True(cam.backgroundColor == mc.blue);

        // The no-slow-mo shake moves x by 0.1 immediately, settles back at (0, 1, -10) within 0.1
        // s and leaves timeScale at 1.
        mc.StartCameraShakeNoSlowMo();
        Assert.Equal(0.1f, cam.transform.position.x, 3);
        Play.Run(0.1f);
        Assert.Equal(new Vector3(0, 1, -10), cam.transform.position);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ColoursAndMaterialsOfThePlayfield() {
        Play.Gameplay();
        Play.Run(0.02f);
        ChangeColour change = Object.FindObjectOfType<ChangeColour>();
        // SetWhite applies comboColor, not a white constant.
        change.SetWhite();
        Assert.True(change.spriteColour.color == change.comboColor);
        change.StartComboModeColours();
        // One second into the combo colour cycle the sprite sits on the first list entry.
        Play.Run(1);
        Assert.True(change.spriteColour.color == change.ColourList[0]);
        change.SetRegular();
        Assert.True(change.spriteColour.color == change.regularColor);
        change.SpecialHit();
        // A special hit raises _Tween to 0.006, and it falls back to 0.001 within 0.22 s.
        Assert.Equal(0.006f, change.spriteColour.GetFloat("_Tween"));
        Play.Run(0.22f);
        Assert.Equal(0.001f, change.spriteColour.GetFloat("_Tween"));

        TestVC vc = Object.FindObjectOfType<TestVC>();
        // TestVC paints every vertex with its col.
        Assert.All(vc.GetComponent<MeshFilter>().mesh.colors, c => Assert.True(c == vc.col));
        // The strip's material is borrowed so the pad's swap can be told apart from its original.
        Material white = Play.Find<ColorStrip>("Strip Red").GetComponent<MeshRenderer>().material;
        ColorBlock pad = Play.Find<ColorBlock>("Pad Red");
        pad.SetColor(Color.white);
        pad.SetMaterial(white);
        Assert.True(pad.GetComponent<MeshFilter>().mesh.colors.All(c => c == Color.white));
        Assert.Same(white, pad.GetComponent<MeshRenderer>().material);
        pad.SetOriginalMaterial();
        Assert.Same(pad.originalMaterial, pad.GetComponent<MeshRenderer>().material);
        // Colouring one pooled box must not touch the next one, so each box needs its own mesh
        // colours.
        Box box = PoolController.pc.boxes[0];
        box.SetColor(Color.black);
        Pulse pulse = PoolController.pc.pulses[0];
        pulse.SetColor(Color.black);
        Play.Find<ColorStrip>("Strip Red").SetColor(Color.black);
        Assert.True(box.GetComponent<MeshFilter>().mesh.colors[0] == Color.black);
        Assert.False(PoolController.pc.boxes[1].GetComponent<MeshFilter>().mesh.colors[0] == Color.black);
        Assert.True(pulse.GetComponent<MeshFilter>().mesh.colors[0] == Color.black);
        // Frame time has one decimal, as in "16.7 ms (60 fps)".
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", Object.FindObjectOfType<FPSDisplay>().GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void AudioBarsFollowTheMusicLoudnessUpToTheirMax() {
        Play.Menu();
        TestAudio bar = Object.FindObjectOfType<TestAudio>();
        // After 3 s of menu music the bar is held at its max.
        Play.Run(3);
        Assert.Equal(bar.max, bar.transform.localScale.y, 2);
        Controller.control.TUTORIAL = false;
        Host.Load(Scenes.Gameplay);
        TestAudioInspector inspector = Object.FindObjectOfType<TestAudioInspector>();
        // Without the cap the height follows loudness: 2 * 0.2 / sqrt(2) is about 0.283, times the
        // multiplier, checked to one decimal.
        inspector.hasMax = false;
        Play.Run(3);
        Assert.Equal(2 * 0.2f / Mathf.Sqrt(2) * inspector.multiplier, inspector.transform.localScale.y, 1);
    }

    [Fact]
    public void SignInAttemptsSetTheAccountCheckEitherWay() {
        Play.Start();
        Controller.control.StartGameCenter();
        Assert.True(Connections.gameAccountCheck);
        // Cleared so that the Google Play call has to set the flag itself.
        Connections.gameAccountCheck = false;
        Controller.control.StartGooglePlayServices();
        Assert.True(Connections.gameAccountCheck);
        // A failed sign-in still sets the account check.
        Assert.False(Social.localUser.authenticated);
        PlayGamesPlatform.acceptedUser = "ann";
        Controller.control.StartGooglePlayServices();
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void RecordingStopsWithTheScoreAndTheShareScreenOpens() {
        Play.Gameplay();
        // Starting a run caps recordings at 5 minutes before recording begins.
        Assert.Equal(new[] { "max minutes 5", "start recording" }, Everyplay.asked);
        ScoreController.sc.score = 12345;
        LevelController.lc.EndRun();
        // The score goes into the metadata with a thousands separator: 12345 becomes "12,345".
        Assert.Equal(new[] { "metadata Score = 12,345", "stop recording" }, Everyplay.asked.Skip(2));
        Host.Load(Scenes.Menu);
        Play.Run(0.02f);
        CanvasController.cc.ShowShareScreen();
        Assert.Equal("sharing modal", Everyplay.asked.Last());
    }

    [Fact]
    public void UtilitiesAddKeysWaitAndLendTheirMesh() {
        var table = new MultiKeyDictionary<string, int, float>();
        Assert.False(table.ContainsKey("a", 1));
        Assert.False(table.ContainsKey("a"));
        // Indexing an absent outer key must create its inner table, since this assignment adds
        // nothing first.
        table["a"][1] = 2.5f;
        Assert.True(table.ContainsKey("a", 1));
        Assert.False(table.ContainsKey("a", 2));

        Play.Gameplay();
        Play.Run(0.02f);
        Assert.Same(Controller.control.chars[0].mesh, Player.p.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh);
        bool done = false;
        // A one-second wait is still pending at 0.9 s and done by 1.1 s.
        Player.p.StartCoroutine(Wait(new WaitInTutorial(1), () => done = true));
        Play.Run(0.9f);
        Assert.False(done);
        Play.Run(0.2f);
        Assert.True(done);
        // A zero wait completes inside StartCoroutine, before any frame runs.
        Player.p.StartCoroutine(Wait(new WaitInTutorial(0), () => done = false));
        Assert.False(done);
    }

    /// <summary>
    /// Runs the callback once the given yield instruction stops waiting.
    /// </summary>
    static IEnumerator Wait(CustomYieldInstruction wait, System.Action then) {
        yield return wait;
        then();
    }
}
