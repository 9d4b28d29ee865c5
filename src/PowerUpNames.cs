/// <summary>
/// Names the power-up kinds; None is zero, so it is the default value.
/// </summary>
public enum PowerUpNames
{
    None, Ramp, Missile, Boost
}
