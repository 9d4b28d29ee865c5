/// <summary>
/// Names eight states of a networked match, from Initiate and Queue through Death to End.
/// </summary>
public enum NetworkGameStateNames
{
    Initiate,
    Queue,
    PreStart,
    Start,
    Driving,
    Pause,
    Death,
    End
}
