/// <summary>
/// Names seven game modes, numbered zero to six in declaration order.
/// </summary>
public enum GameMode
{
    Classic,
    TimeRace,
    Endless,
    Aerial,
    Multiplayer,
    M_Pacifist,
    M_First_To
}
