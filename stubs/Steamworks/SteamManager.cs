// Stand-in for the SteamManager script that comes with Steamworks.NET: it starts the Steam API.
// The Steam client stand-in is always there, so it is always initialized.
public class SteamManager : UnityEngine.MonoBehaviour {
    public static bool Initialized => true;
}
