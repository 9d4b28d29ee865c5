// The single-player menu scene: the map view (the mode tabs, the map tiles of the chosen mode and the
// confirm prompt), the garage (the bus scroller with its colour picker, the preview bus at the garage
// spawn point), the career view (the leaderboard by map and type), the player's name and career
// score, the navigation bar (Map, Garage, Career) and the menu camera gliding between the views.
using System.Linq;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Menu {
    static GameObject modePrefab, boardMapPrefab;
    static SinglePlayerMapOption tilePrefab;
    static LeaderboardRecord rowPrefab;

    /// <summary>Where the garage's preview bus spawns.</summary>
    public static readonly Vector3 Garage = new Vector3(0, 0.5f, 0);

    public static void Build() {
        if (tilePrefab == null) prefabs();
        var es = Boot.EventSystem();
        var canvas = Make.Ui("Canvas", null).transform;
        var menu = canvas.gameObject.AddComponent<SinglePlayerMenu>();
        menu.eventSystem = es;
        menu.menuCamera = camera();
        menu.bgOverlay = Make.Panel("Backdrop", canvas);
        mapView(menu, canvas);
        menu.overlay = Make.Panel("Overlay", canvas, 0);
        prompt(canvas);
        var buses = garage(menu, canvas);
        menu.leaderboardView = leaderboard(canvas);
        menu.playerInfo = playerInfo(canvas);
        var nav = Make.Ui("Nav", canvas).AddComponent<SinglePlayerNavUI>();
        nav.map = navButton("Map", nav.transform);
        nav.garage = navButton("Garage", nav.transform);
        nav.career = navButton("Career", nav.transform);
        menu.navUI = nav;
        // a controller goes on from the view's first option
        var controller = es.GetComponent<ControllerEventSystem>();
        nav.garage.onClick.AddListener(() => controller.setCurrentSelected(buses.nextButton.gameObject));
        nav.career.onClick.AddListener(() => controller.setCurrentSelected(menu.leaderboardView.typeOptions.options[0].gameObject));
    }

    // The camera and its two viewpoints: behind the menu, and on the garage's bus.
    static SinglePlayerMenuCamera camera() {
        var go = Make.Go("MenuCamera", null, new Vector3(0, 6, -30));
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        var cam = go.AddComponent<SinglePlayerMenuCamera>();
        cam.menuViewPoint = Make.Go("MenuViewPoint", null, go.transform.position).transform;
        cam.busViewPoint = Make.Go("BusViewPoint", null, Garage + new Vector3(12, 4, 12)).transform;
        cam.busViewPoint.LookAt(Garage);
        return cam;
    }

    // The mode tabs and the map tiles, faded in and out by the menu's "show" animation.
    static void mapView(SinglePlayerMenu menu, Transform canvas) {
        var view = Make.Panel("MapView", canvas, 0);
        menu.mapView = view;
        var anim = menu.menuViewAnim = view.gameObject.AddComponent<Animator>();
        Animations.AddBoolTransition(anim, "show", true, "Show");
        Animations.AddBoolTransition(anim, "show", false, "Hide");
        Animations.AddFade(anim, "Show", view, 1, 0.25f);
        Animations.AddFade(anim, "Hide", view, 0, 0.25f);
        Make.Ui("Modes", view.transform).AddComponent<GameModeForm>().gameModeOptionPrefab = modePrefab;
        var maps = Make.Ui("Maps", view.transform).AddComponent<MapScroller>();
        maps.scenePrefabConfigs = Assets.Maps;
        maps.mapOptionUIPrefab = tilePrefab;
        maps.container = (RectTransform)Make.Ui("Tiles", maps.transform).transform;
        maps.container.sizeDelta = new Vector2(2000, 300);
        maps.scrollRect = maps.gameObject.AddComponent<ScrollRect>();
        maps.scrollRect.horizontalScrollbar = Make.Ui("Scrollbar", maps.transform).AddComponent<Scrollbar>();
        maps.leftPadding = ((RectTransform)tilePrefab.transform).sizeDelta.x / 2;
        maps.scrollSpeed = 5;
        maps.staggerTime = 0.05f;
    }

    // The prompt that names the chosen map: Confirm starts the round, Decline closes it.
    static void prompt(Transform canvas) {
        var group = Make.Hidden("ConfirmStart", canvas);
        var confirm = group.gameObject.AddComponent<ConfirmStartUI>();
        confirm.group = group;
        var text = Make.Text("Prompt", group.transform);
        var parameters = text.gameObject.AddComponent<LocalizationParamsManager>();
        text.gameObject.AddComponent<Localize>().Term = "menu_confirm_start";
        Boot.set(confirm, "mapPrompt", parameters);
        confirm.confirm = Make.Button("Confirm", group.transform);
        confirm.decline = Make.Button("Decline", group.transform);
    }

    // The garage: Previous/Next through the unlocked buses, the chosen bus's name, Use, the colour
    // picker (Red, Green and Blue sliders) and the preview bus driving in at the spawn point.
    static BusScroller garage(SinglePlayerMenu menu, Transform canvas) {
        var panel = Make.Ui("GaragePanel", canvas).transform;
        var select = Make.Go("BusSelect").AddComponent<BusSelectMenu>();
        select.spawnPoint = Make.Go("GarageSpawn", select.transform, Garage).transform;
        select.sourceDynamicMat = new Material(Shader.Find("Standard")) { name = "BusPaint" };
        menu.busSelectMenu = select;

        var color = select.desiredColor = Make.ColorPicker(panel, false, c => select.onChangeColor());

        var scroller = panel.gameObject.AddComponent<BusScroller>();
        scroller.busPrefabs = Assets.Buses;
        scroller.desiredColor = color;
        scroller.prevButton = Make.Button("Previous", panel);
        scroller.currentBusButton = Make.Ui("Bus", panel).AddComponent<Button>();
        menu.chosenBusLabel = Make.Ui("BusName", scroller.currentBusButton.transform).AddComponent<TextMeshProUGUI>();
        scroller.nextButton = Make.Button("Next", panel);
        foreach (var b in new[] { scroller.prevButton, scroller.nextButton, scroller.currentBusButton }) b.onClick.AddListener(UISounds.script.playUpdateBus);
        Make.Button("Use", panel, () => select.useBusModel(GameMaster.gameModeConfig.bus));
        return scroller;
    }

    // The career view: the maps with a leaderboard, the types ALL_TIME, WEEKLY and PERSONAL, and ten rows.
    static LeaderboardView leaderboard(Transform canvas) {
        var group = Make.Hidden("Leaderboard", canvas);
        var view = group.gameObject.AddComponent<LeaderboardView>();
        view.sceneConfigs = Assets.Maps;
        view.background = Make.Ui("Background", Make.Ui("LeaderboardBackdrop", canvas).transform).AddComponent<Image>();
        view.content = Make.Panel("LeaderboardContent", group.transform);
        view.spinner = Make.Text("Spinner", group.transform, "LOADING").gameObject;
        view.spinner.SetActive(false);

        var maps = Make.Ui("LeaderboardMaps", view.content.transform).AddComponent<LeaderboardMapOptions>();
        maps.mapOptionPrefab = boardMapPrefab;
        maps.scenePrefabConfigs = Assets.Maps;
        maps.leaderboardKeys = Assets.PublicKeys;
        maps.content = (RectTransform)Make.Ui("List", maps.transform).transform;
        view.mapOptions = maps;

        var types = Make.Ui("LeaderboardTypes", view.content.transform).AddComponent<LeaderboardTypeOptions>();
        types.options = new[] { LeaderboardType.ALL_TIME, LeaderboardType.WEEKLY, LeaderboardType.PERSONAL }.Select(t => {
            var b = Make.Button(t.ToString(), types.transform);
            var option = b.gameObject.AddComponent<LeaderboardTypeOption>();
            option.type = t;
            option.typeLabel = b.GetComponentInChildren<Text>();
            option.highlight = Make.Ui("Highlight", b.transform).AddComponent<Image>();
            option.highlightColor = Color.yellow;
            Widgets.AddTrigger(b.gameObject, UIEvent.PointerEnter, UISounds.script.playHover);
            return option;
        }).ToArray();
        view.typeOptions = types;

        var records = Make.Ui("Records", view.content.transform).AddComponent<MenuLeaderboardUI>();
        records.recordPrefab = rowPrefab;
        records.content = Make.Ui("Rows", records.transform).transform;
        view.menuLeaderboardUI = records;
        return view;
    }

    // The player's name and career score.
    static PlayerInfoUI playerInfo(Transform canvas) {
        var info = Make.Ui("PlayerInfo", canvas).AddComponent<PlayerInfoUI>();
        info.playerName = Make.Text("PlayerName", info.transform);
        info.score = Make.Text("CareerScore", info.transform);
        Boot.set(info, "_score", info.score.gameObject.AddComponent<LocalizationParamsManager>());
        info.score.gameObject.AddComponent<Localize>().Term = "menu_career_score";
        return info;
    }

    // A button of the navigation bar: its highlight grows while hovered or selected.
    static Button navButton(string name, Transform parent) {
        var b = Make.Button(name, parent);
        var option = b.gameObject.AddComponent<MenuNavOption>();
        option.highlight = (RectTransform)Make.Ui("Highlight", b.transform).transform;
        option.highlight.localScale = new Vector3(0, 0, 1);
        Widgets.AddTrigger(b.gameObject, UIEvent.PointerEnter, option.showHighlight);
        Widgets.AddTrigger(b.gameObject, UIEvent.PointerExit, option.hideHighlight);
        Widgets.AddTrigger(b.gameObject, UIEvent.Select, option.showHighlight);
        Widgets.AddTrigger(b.gameObject, UIEvent.Deselect, option.hideHighlight);
        Widgets.AddTrigger(b.gameObject, UIEvent.PointerEnter, UISounds.script.playHover);
        b.onClick.AddListener(UISounds.script.playNavSelect);
        return b;
    }

    // The menu's prefabs (kept under the asset holder across scene loads): a mode tab, a map tile, a
    // leaderboard map button and a leaderboard row.
    static void prefabs() {
        var mode = Make.Ui("GameMode", Engine.Assets);
        var modeButton = mode.AddComponent<Button>();
        var option = mode.AddComponent<GameModeOption>();
        option.highlight = Make.Ui("Highlight", mode.transform).AddComponent<Image>();
        option.highlight.enabled = false;
        option.highlightColor = Color.yellow;
        option.gameModeLabel = Make.Text("Mode", mode.transform);
        Boot.set(option, "_localize", option.gameModeLabel.gameObject.AddComponent<Localize>());
        modeButton.onClick.AddListener(UISounds.script.playNavSelect);
        modePrefab = mode;

        var tile = Make.Ui("MapTile", Engine.Assets);
        ((RectTransform)tile.transform).sizeDelta = new Vector2(300, 200);
        var tileButton = tile.AddComponent<Button>();
        tile.AddComponent<CanvasGroup>();
        var anim = tile.AddComponent<Animator>();
        Animations.SetDefaultState(anim, "Show");
        Animations.AddFade(anim, "Show", tile.GetComponent<CanvasGroup>(), 1, 0.3f);
        anim.enabled = false;
        var map = tilePrefab = tile.AddComponent<SinglePlayerMapOption>();
        map.mapImage = Make.Ui("Image", tile.transform).AddComponent<Image>();
        var info = Make.Ui("MapInfo", tile.transform).AddComponent<SinglePlayerMenuMapOptionInfo>();
        Boot.set(info, "mapName", Make.Text("MapName", info.transform).gameObject.AddComponent<Localize>());
        map.info = Make.Ui("Info", info.transform);
        Boot.set(info, "bestLength", Make.Text("BestLength", map.info.transform));
        Boot.set(map, "mapOptionInfo", info);
        map.length = Make.Text("Length", tile.transform);
        map.creditAmount = Make.Text("Cost", tile.transform);
        map.locked = Make.Text("Locked", tile.transform, "LOCKED").gameObject;
        tileButton.onClick.AddListener(UISounds.script.playMapSelect);
        Widgets.AddTrigger(tile, UIEvent.PointerEnter, UISounds.script.playHover);

        var board = Make.Ui("LeaderboardMap", Engine.Assets);
        board.AddComponent<Button>();
        var boardOption = board.AddComponent<LeaderboardMapOption>();
        boardOption.mapName = Make.Text("MapName", board.transform);
        Boot.set(boardOption, "_mapText", boardOption.mapName.gameObject.AddComponent<Localize>());
        boardOption.highlight = Make.Ui("Highlight", board.transform).AddComponent<Image>();
        boardOption.highlightColor = Color.yellow;
        Widgets.AddTrigger(board, UIEvent.Select, UISounds.script.playLeaderboardSelect);
        boardMapPrefab = board;

        var row = rowPrefab = Make.Ui("Row", Engine.Assets).AddComponent<LeaderboardRecord>();
        row.time = Make.Text("Time", row.transform);
        row.name = Make.Text("Name", row.transform);
        row.length = Make.Text("Length", row.transform);
    }

}
