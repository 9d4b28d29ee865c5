/*
 * Holds the callbacks a bus raises for stops, drop-offs, boost, jumps, segments, passengers and
 * the end check. Every field starts as an empty delegate, so callers can invoke any of them before
 * a listener is attached.
 */
using UnityEngine;
using TMPro;
using System;

public class BusEvents
{
    /// <summary>
    /// The three ints are passed as the change, the new total and the maximum, in that order.
    /// </summary>
    public Action<int, int, int> foundBusStopCallback = (int delta, int total, int max) => { };
    public Action<int, int, int> foundDropOffCallback = (int delta, int total, int max) => { };
    public Action<Color> busReadyCallback = (Color col) => { };
    public Action<Collision> onCollisionCallback = (Collision col) => { };
    public Action<float> onUpdateBoost = (float boostAmount) => { };
    public Action<int> onAddSegmentCallback = (int totalSegments) => { };
    public Action<float, bool> onUpdateJumpTimer = (float cooldown, bool isInfinite) => { };
    public Action onBusDie = () => { };
    public Action onStartEndCheck = () => { };
    public Action<float> onUpdateEndCheck = (float seconds) => { };
    public Action<bool> onFinishEndCheck = (bool timerFinished) => { };

    /// <summary>
    /// Passes the remaining segment count first and the number just lost second.
    /// </summary>
    public Action<int, int> onLoseSegmentCallback = (int segmentCount, int segmentsLost) => { };
    public Action<int, int, int> onChangePassengerCount = (int delta, int current, int max) => { };
}
