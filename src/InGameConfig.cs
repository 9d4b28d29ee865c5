/*
 * Holds in-game constants behind the static script field, and each Awake overwrites that field
 * with the newest instance.
 */
using UnityEngine;

public class InGameConfig : MonoBehaviour
{
    public static InGameConfig script;
    public readonly int SCORE_PER_PERSON = 20;

    public static readonly float BUS_STOP_BOOST_REFUEL_PERCENTAGE = 0.5f;
    public readonly string BUS_STOP_TAG = "BusStop";
    public readonly float SECONDS_BEFORE_GAME_READY = 2;

    void Awake() {
        script = this;
    }
}
