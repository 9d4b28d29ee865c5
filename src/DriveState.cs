/*
 * Base driving state. On entry it unfreezes the camera, resumes bus stops and car circuits, fires
 * the resume event, and caches the player bus rigidbody and health check. Each frame it adds to
 * play time and starts an end-check coroutine when isBusStopMoving reports true. A coroutine adds
 * the squared speed once a second until exit stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DriveState : GameState
{
    Rigidbody rb;
    BusHealthCheck busHealthCheck;

    public bool isInEndCheck;
    IEnumerator speedTrack;

    public override void trigger(GameStateNames.GameStateName previousState)
    {
        GameStateHandler.followCam.useCameraPreference();
        BusStopManager.script.setPause(false);
        handler.toggleCircuitPause(false);
        GameStateHandler.followCam.toggleFreezeCamera(false);

        handler.singlePlayerEvents.onGameResume.Invoke();

        rb = GameStateHandler.script.playerBus.bus.GetComponent<Rigidbody>();
        busHealthCheck = GameStateHandler.script.busHealthCheck;

        startTrackingSpeed();
    }

    public override void exit()
    {
        stopTrackingSpeed();
    }

    public override void loop()
    {
        handler.listenForRestart();
        ScoreHandler.gameStats.playTime += Time.deltaTime;

        // The isChecking guard keeps a second end check from starting while one is running.
        if (!busHealthCheck.isChecking
            && busHealthCheck.isBusStopMoving(rb))
        {
            StartCoroutine(busHealthCheck.startEndCheck(rb));
        } 
    }

    void startTrackingSpeed()
    {
        speedTrack = trackSpeed();
        StartCoroutine(speedTrack);
    }
    

    void stopTrackingSpeed()
    {
        StopCoroutine(speedTrack);
    }

    IEnumerator trackSpeed()
    {
        while (true) {
            ScoreHandler.gameStats.totalSpeed += rb.velocity.sqrMagnitude;

            yield return new WaitForSeconds(1);
        }

        
    }
    
}
