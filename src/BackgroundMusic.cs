/*
 * Keeps one AudioSource from songsForScenes as the current track and switches, stops or fades it.
 * songNames runs parallel to songsForScenes by index. Awake picks the track at the active scene's
 * build index, and falls back to index 1 when that index is past the end of the array. fade runs
 * only one coroutine at a time by stopping the previous one. playRandom, stop and playMenu cancel
 * every running coroutine before changing tracks, so no fade keeps acting on the old source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundMusic : MonoBehaviour {
    public AudioSource[] songsForScenes;
    public string[] songNames;
    public AudioSource current;
    IEnumerator currentAnim;

    void Awake() {
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (scene >= songsForScenes.Length) {
            scene = 1;
            Debug.Log("[WARNING] Scene Index is greater than song list. Using default paris song.");
        }
        current = songsForScenes[scene];
    }

    public void restart() {
        current.time = 0f;       
    }

    public void end() {
        CancelInvoke();
    }

    public void fade(float volumeLevel, float fadeSpeed, float pitch) {
        if (currentAnim != null) {
            StopCoroutine(currentAnim);
        }
        // A negative pitch means keep the current pitch, so only the volume changes; e.g.
        // fade(0.5f, 2f, -1f) fades the volume to 0.5 at the current pitch.
        if (pitch < 0f) {
            pitch = current.pitch;
        }
        currentAnim = fadeHelper(volumeLevel, fadeSpeed, pitch);
        StartCoroutine(currentAnim);
    }

    IEnumerator fadeHelper(float volumeLevel, float fadeSpeed, float pitch) {
        while (current.volume != volumeLevel || current.pitch != pitch) {
            // Each frame moves volume and pitch by deltaTime * fadeSpeed / 10. At fadeSpeed 10
            // that is one unit per second, so a fade from volume 1 to 0 takes about a second.
            current.volume = Mathf.MoveTowards(current.volume, volumeLevel, Time.deltaTime / 10f * fadeSpeed);
            current.pitch = Mathf.MoveTowards(current.pitch, pitch, Time.deltaTime / 10f * fadeSpeed);
            yield return new WaitForEndOfFrame();
        }
        current.volume = volumeLevel;
    }

    public void playRandom() {
        StopAllCoroutines();
        current.Stop();
        // The int overload of Random.Range excludes its upper bound, and the range starts at 1, so
        // the menu track at index 0 is never picked.
        current = songsForScenes[UnityEngine.Random.Range(1, songsForScenes.Length)];
        current.Play();
    }

    public void stop() {
        StopAllCoroutines();
        if (current) {
            current.Stop();
        }
    }

    public void playMenu() {
        StopAllCoroutines();
        if (current) {
            current.Stop();
        }
        current = songsForScenes[0];
        // Starting at a random sample makes the menu track begin at a different point each time it
        // plays.
        current.timeSamples = UnityEngine.Random.Range(0, current.clip.samples-1);
        current.Play();
    }

    public String getSongName() {
        // Uses the index of current in songsForScenes, so both arrays must stay aligned and
        // current must be one of the listed sources.
        return songNames[Array.IndexOf(songsForScenes, this.current)];
    }
}
