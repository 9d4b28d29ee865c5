/// <summary>
/// Names three bus driving setups: classic, endless and lobby play.
/// </summary>
public enum BusDriveConfig
{
    CLASSIC, ENDLESS, LOBBY
}
