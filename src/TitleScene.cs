/*
 * Runs the title screen: a cover that any button press removes, controller focus on the
 * single-player button, and menu actions that ask GameMaster to load the lobby or the menu.
 * asyncLoadScene fades in a loading screen and loads a scene in the background. It activates the
 * scene once loading reaches 0.9 and the screen is opaque.
 */
using System.Collections;
using System.Collections.Generic;
using Helpers;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScene : MonoBehaviour {
    public CanvasGroup loadingScreen;
    public CanvasGroup cover;

    private EventSystem eventSystem;
    public GameObject singlePLayer;

    private Player playerInput;

    private void Awake() {
        playerInput = ReInput.players.GetPlayer(0);
        eventSystem = FindObjectOfType<EventSystem>();
    }

    void Start() {
        CanvasGroupHelper.turnOff(loadingScreen);
    }

    void Update() {
        // When a joystick drives UI navigation and nothing is selected, the single-player button
        // gets focus so the controller has something to move from.
        if (
            (playerInput.IsCurrentInputSource("UIHorizontal", ControllerType.Joystick) ||
             playerInput.IsCurrentInputSource("UIVertical", ControllerType.Joystick)) &&
            eventSystem.currentSelectedGameObject == null
        ) {
            eventSystem.SetSelectedGameObject(singlePLayer);
        }

        // An alpha of exactly 1 means the cover is showing.
        if (cover.alpha == 1 && playerInput.GetAnyButton()) {
            CanvasGroupHelper.turnOff(cover);
            eventSystem.SetSelectedGameObject(singlePLayer);
        }

    }

    public void goToMultiplayer() {
        GameMaster.script.LoadScene(MapNames.Map.MULTIPLAYER_LOBBY);
    }

    public void goToSingleplayer() {
        GameMaster.script.LoadScene(MapNames.Map.MENU);
    }

    private IEnumerator asyncLoadScene(string sceneName) {
        Debug.Log("startLoadingScreen");
        yield return StartCoroutine(startLoadingScreen());

        Debug.Log("LoadSceneAsync");
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        while (asyncLoad.progress < 0.9f) {
            Debug.Log(asyncLoad.progress);
            yield return null;
        }

        Debug.Log(loadingScreen.alpha);
        yield return new WaitUntil(() => loadingScreen.alpha == 1);

        Debug.Log("allowSceneActivation");
        asyncLoad.allowSceneActivation = true;

    }

    private IEnumerator startLoadingScreen() {
        float timeToFade = 0.5f;

        while (loadingScreen.alpha < 1) {
            Debug.Log(loadingScreen.alpha);
            // Adds deltaTime / 0.5 each frame, so the fade lasts about half a second, roughly 30
            // frames at 60 frames per second.
            loadingScreen.alpha += Time.deltaTime / timeToFade;
            yield return new WaitForEndOfFrame();
        }
    }
}
