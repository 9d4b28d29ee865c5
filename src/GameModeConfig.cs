/*
 * Plain holder for the chosen map, game mode and bus; the two-argument constructor leaves map at
 * its enum default. isMultiplayer counts Multiplayer, M_Pacifist and M_First_To as multiplayer
 * modes.
 */
using UnityEngine;

public class GameModeConfig {
    public MapNames.Map map;
    public GameMode gameMode;
    public BusNames.BusName bus;

    public GameModeConfig(MapNames.Map map, GameMode gameMode, BusNames.BusName bus) {
        this.map = map;
        this.gameMode = gameMode;
        this.bus = bus;
    }

    public GameModeConfig(GameMode gameMode, BusNames.BusName bus) {
        this.gameMode = gameMode;
        this.bus = bus;
    }

    public bool isMultiplayer() {
        return gameMode == GameMode.Multiplayer || gameMode == GameMode.M_Pacifist || gameMode == GameMode.M_First_To;
    }
}
