/*
 * Plays music as a singleton mc that survives scene loads; later copies destroy themselves in
 * Awake. On each level load it picks the clip, menu music for build index 1 and, for index 2, menu
 * music in the tutorial or a random game track, then fades to the matching mixer snapshot over one
 * second. The other methods switch snapshots for gameplay code and are gated on
 * Controller.control.music, except FadeToMute.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicController : MonoBehaviour {
    public static MusicController mc;
    public AudioSource audioSource;
    public AudioMixerSnapshot gameplaySnapshot;
    public AudioMixerSnapshot menuSnapshot;
    public AudioMixerSnapshot endPanelSnapshot;
    public AudioMixerSnapshot muteSnapshot;
    public AudioMixerSnapshot tutorialSnapshot;

    public AudioClip menuMusic;
    public AudioClip[] gameMusic;

    void Awake() {
        if (mc == null) {
            DontDestroyOnLoad(gameObject);
            mc = this;
            audioSource = GetComponent<AudioSource>();
            audioSource.Play();

        }
        else if (mc != this) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A duplicate is only removed at the end of the frame by Destroy, so it can still get this
    /// callback and returns here without touching audio.
    /// </summary>
    public void OnLevelWasLoaded(int n) {
        if (mc != this) {
            //if it is a duplicate instance
            return;
        }



        audioSource = GetComponent<AudioSource>();
        // With music off, the clip and snapshot stay as they were on every load.
        if (Controller.control.music) {
            if (n == 1) {
                print("-----------LOADED MENU------------");
                audioSource.clip = menuMusic;
                audioSource.enabled = true;
                audioSource.Play();
                menuSnapshot.TransitionTo(1f);
            }
            if (n == 2) {

                if (LevelController.lc.TUTORIAL) {
                    print("-----------LOADED TUTORIAL------------");
                    audioSource.clip = menuMusic;
                    audioSource.Play();
                    tutorialSnapshot.TransitionTo(1f);
                }
                else {
                    print("-----------LOADED GAME------------");
                    // The int overload of Random.Range excludes its upper bound, so any index from
                    // 0 to Length − 1 can be chosen.
                    audioSource.clip = gameMusic[Random.Range(0, gameMusic.Length)];
                    audioSource.Play();
                    gameplaySnapshot.TransitionTo(1f);
                }
            }
        }



    }

    public void EndPanelSnapshot() {
        if (Controller.control.music) {
            endPanelSnapshot.TransitionTo(.2f);
        }

    }

    public void GameplaySnapshot() {
        if (Controller.control.music) {
            gameplaySnapshot.TransitionTo(.2f);
        }
    }

    /// <summary>
    /// Ungated, so the menu's launch fade runs even when music is off.
    /// </summary>
    public void FadeToMute() {
        muteSnapshot.TransitionTo(1f);
    }

    public void TransitionToMenu() {
        if (Controller.control.music) {
            menuSnapshot.TransitionTo(1f);
        }
    }
}
