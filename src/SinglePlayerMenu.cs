/*
 * Controls the single player menu. It wires the game mode form, map scroller, start prompt and bus
 * scroller, and switches between the map, garage and leaderboard views from the nav buttons.
 * Clicking a map records it, opens the start prompt and pushes a close action onto popUpModals,
 * which UICancel pops; confirming loads the recorded map. lastSelected holds the map tile to
 * reselect when the prompt hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Helpers;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class SinglePlayerMenu : MonoBehaviour
{
  public EventSystem eventSystem;
  public GameObject currentSelected;
  private GameModeForm gameModeForm;
  private MapScroller mapScroller;
  private BusScroller busScroller;
  private ConfirmStartUI confirmStart;
  public BusSelectMenu busSelectMenu;
  public TextMeshProUGUI chosenBusLabel;
  public SinglePlayerNavUI navUI;
  public SinglePlayerMenuCamera menuCamera;
  public LeaderboardView leaderboardView;
  public PlayerInfoUI playerInfo;
  public Stack<GameObject> lastSelected = new Stack<GameObject>();
  public Stack<Action> popUpModals = new Stack<Action>();
  public Animator menuViewAnim;
  public CanvasGroup overlay;
  public CanvasGroup mapView;
  public CanvasGroup bgOverlay;
  private Rewired.Player player;

  private void Start()
  {
    // Input comes from the first Rewired player.
    player = ReInput.players.GetPlayer(0);
    gameModeForm = GetComponentInChildren<GameModeForm>();
    gameModeForm.onSelectGameMode += (GameMode mode) =>
    {
      if (GameMaster.gameModeConfig.gameMode != mode || isFirstClick) // slight hack when joining a new scene, so onSelectMode does nothing on first click
      {
        GameMaster.gameModeConfig.gameMode = mode;
        mapScroller.singlePlayerMapOptions(mode);
        isFirstClick = false;
      }
    };

    mapScroller = GetComponentInChildren<MapScroller>();
    mapScroller.onClickMap += onClickMap;

    confirmStart = GetComponentInChildren<ConfirmStartUI>();
    confirmStart.onDecline += () =>
    {
      CanvasGroupHelper.turnOff(overlay);
      popUpModals.Clear(); // the prompt's close entry goes with it, however it was declined
    };
    confirmStart.onConfirm += startGame;
    confirmStart.onHide += () =>
    {
      eventSystem.SetSelectedGameObject(lastSelected.Pop()); // reselect the map option on decline
    };

    busScroller = GetComponentInChildren<BusScroller>();
    busScroller.onChosenBus += (BusPrefab busPrefab) =>
    {
      // The chosen bus name is stored in the game mode config alongside the map.
      GameMaster.gameModeConfig.bus = busPrefab.name;
      chosenBusLabel.text = busPrefab.displayName;
      busSelectMenu.previewBusModel(busPrefab.name);
    };

    navUI.garage.onClick.AddListener(() =>
    {
      goToBusView();
    });

    navUI.career.onClick.AddListener(() =>
    {
      goToLeaderboardView();
    });

    navUI.map.onClick.AddListener(() =>
    {
      goToMapView();
    });

    navUI.handleCloseModals(popUpModals);

    StartCoroutine(playerInfo.setPlayerInfo());
    goToMapView();
  }

  private void Update()
  {
    currentSelected = eventSystem.currentSelectedGameObject;

    // Cancel acts only while a close action is stacked, and it runs only the newest one.
    if (player.GetButtonDown("UICancel") && popUpModals.Count > 0)
    {
      popUpModals.Pop().Invoke();
    }
  }

  public void onClickMap(MapNames.Map map, GameObject selectedButton)
  {
    lastSelected.Push(selectedButton); // to reselect upon cancel
    GameMaster.gameModeConfig.map = map;
    confirmStart.show(true);
    confirmStart.setMap(map);
    CanvasGroupHelper.turnOn(overlay);
    // The close action declines, which also clears the stack, and then hides the prompt.
    popUpModals.Push(() =>
    {
      confirmStart.onDecline(); // fallback, use press same input as opening the modal
      confirmStart.show(false);
    });
  }

  public void goToLeaderboardView()
  {
    // Each view switch first hides all three views through resetView, then turns on its own.
    resetView();
    leaderboardView.show(true);
  }

  public void goToBusView()
  {
    resetView();
    busScroller.setActive(true);
    // The garage hides the background overlay and the map view shows it again; the leaderboard
    // view leaves it as it was.
    bgOverlay.gameObject.SetActive(false);
    menuCamera.busView();
  }

  public void goToMapView()
  {
    resetView();
    menuViewAnim.SetBool("show", true);
    menuCamera.menuView();
    bgOverlay.gameObject.SetActive(true);
  }

  private void resetView()
  {
    leaderboardView.show(false);
    menuViewAnim.SetBool("show", false);
    busScroller.setActive(false);
  }

  private void startGame()
  {
    // Loads the map stored by onClickMap.
    GameMaster.script.LoadScene(GameMaster.gameModeConfig.map);
  }

  /// <summary>
  /// Set only here, and cleared by the first game mode selection, which always rebuilds the map
  /// list.
  /// </summary>
  private bool isFirstClick = true;
}
