/*
 * Holds static tuning values for multiplayer matches. The fields that are not readonly, such as
 * the countdown, the drop-off delay, the self-harm flag and the override switches, can be changed
 * at runtime.
 */
using UnityEngine;

public class MultiplayerConfig
{
    /// <summary>
    /// This value is copied into preStartReadyTime when a MultiplayerState is built, so a change
    /// only affects states created afterwards.
    /// </summary>
    public static float GAME_START_COUNT_DOWN = 4;
    
    public static float DROP_OFF_DELAY = 10;
    public static readonly float BUS_STOP_RESPAWN_SEC = 2;
    public static bool ALLOW_SELF_HARM = false;
    
    public static readonly float DESTROY_DETACH_SEGMENTS_AFTER_SEC = 4;
    public static readonly float PASSENGERS_TO_SEGMENT = 3;
    public static readonly int PASSENGER_CAPACITY_PER_SEGMENT = 8;

    public static readonly int INFINITE_BOOST_DURATION = 10;
    public static readonly int POWER_UP_PASSENGER_COST = 1;
    public static readonly float SEGMENT_GROW_SPEED_MULTIPLIER = 30;
    public static readonly float REZIP_SPEED = 100f;
    public static readonly float JUMP_RECHARGE_TIME = 10;

    public static bool IS_OVERRIDE_GAME_TIME = false;
    public static int OVERRIDE_GAME_TIME = 10;
    
    public static bool IS_OVERRIDE_ROOM_SIZE = false;
    public static int OVERRIDE_ROOM_SIZE = 32;

    public static readonly float RAMP_ACTIVE_TIME = 10;
    public static readonly int RAMP_KILL_X_SEGMENTS = 30;
}
