/// <summary>
/// Names three point-of-interest kinds: the local player, a player and a drop-off.
/// </summary>
public enum PoiName
{
    LOCAL_PLAYER,
    PLAYER,
    DROP_OFF
}
