/*
 * Connects the Steam client to game state. With Steam running, it registers an overlay callback
 * that pauses the game while in Driving and resumes it when the overlay closes. Start reads the
 * persona name and SteamID and saves the career with that name. takeScreenShot asks Steam to
 * capture the screen. Without Steam, each path does nothing or only logs.
 */
using UnityEngine;
using Steamworks;

public class SteamHandler : MonoBehaviour
{
    public static string playerName;
    public CSteamID steamId;
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    private static SteamHandler s_instance;
    
    /// <summary>
    /// Reading Instance with no live instance creates a new GameObject carrying this component.
    /// </summary>
    private static SteamHandler Instance => 
        s_instance == null ? 
            new GameObject("SteamHandler").AddComponent<SteamHandler>() : 
            s_instance;
    
    private void OnEnable()
    {
        if (!SteamManager.Initialized) return;
        // The callback is kept in a field, so the registration lives as long as this component.
        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
    }
    public static void takeScreenShot()
    {
        if(SteamManager.Initialized) SteamScreenshots.TriggerScreenshot();
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        // Steam reports a nonzero m_bActive while the overlay is open and zero when it closes.
        if (pCallback.m_bActive != 0)
        {
            Debug.Log("Steam Overlay has been activated");
            onOpenOverlay();
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
            onCloseOverlay();
        }
    }

    protected Callback<ScreenshotReady_t> mScreenshotReady;

    void onOpenOverlay()
    {
        // The game is paused only from Driving, so opening the overlay in menus or other states
        // leaves them alone.
        if (GameStateHandler.script != null &&
            GameStateHandler.script.currentState == GameStateNames.GameStateName.Driving)
        {
            GameStateHandler.script.updateGameState(GameStateNames.GameStateName.Pause);
        }
    }

    void onCloseOverlay()
    {
        // Closing the overlay resumes Driving from any Pause state, whatever caused the pause.
        if (GameStateHandler.script != null &&
            GameStateHandler.script.currentState == GameStateNames.GameStateName.Pause)
        {
            GameStateHandler.script.updateGameState(GameStateNames.GameStateName.Driving);
        }
    }   
    
    void Awake()
    {
        // Any later copy destroys its own GameObject, so the first instance stays the only one.
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        s_instance = this;
    }

    void Start()
    {
        if (SteamManager.Initialized)
        {
            playerName = SteamFriends.GetPersonaName();
            steamId = SteamUser.GetSteamID();
            // Copies the current career data and replaces only the player name with the Steam
            // persona name before saving it.
            var cd = new CareerProgress.CareerData(playerName,
                CareerProgress.Career.CareerData.unlockedBuses,
                CareerProgress.Career.CareerData.unlockedMaps,
                CareerProgress.Career.CareerData.credits,
                CareerProgress.Career.CareerData.playCount);
            CareerProgress.Career.Script.SaveCareer(cd);
        }
        else
        {
            Debug.Log("no steam client");
        }
    }
}
