/*
 * Detects a stalled bus. isBusStopMoving is a quick velocity test. startEndCheck is a coroutine
 * that gives the bus two seconds to travel two metres from where the check began. It raises start,
 * per-frame countdown and finish events, and the finish event receives whether time ran out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BusHealthCheck 
{
    public bool isKillBox;
    private bool isBusDead;
    private BusEvents events;
    public bool isChecking; //used by game master to see if its safe to leave game

    private readonly float endTimerMax = 2;
    private readonly float TRAVEL_THRESHOLD = 2; //2 metres min trvel
    private readonly float STOPPED_THRESHOLD = .25f;
    

    public BusHealthCheck(BusEvents events)
    {
        this.events = events;
    }

    //using velocity
    public bool isBusStopMoving(Rigidbody playerRb)
    {

        //its a killbox or bus is already dead
        if (!isKillBox && playerRb && !isBusDead)
        {
            // A sqrMagnitude below 0.25 means a speed under 0.5 m/s.
            if (playerRb.velocity.sqrMagnitude < STOPPED_THRESHOLD) { 
                return true;
            }
        }

        return false;
    }

    //main function for check
    public IEnumerator startEndCheck(Rigidbody playerRb)
    {
        isChecking = true;
        events.onStartEndCheck.Invoke();

        GameMaster.script.music.fade(.01f, 1, .1f); //for suspense

        Vector3 startPos = playerRb.position;


        float endTimerCurr = endTimerMax;
        float dist = 0;

        //loop to check to see where player is at every frame. countdown should go on until bus gets moving again
        while (endTimerCurr > 0 && dist < TRAVEL_THRESHOLD)
        {
            events.onUpdateEndCheck.Invoke(endTimerCurr);
            
            endTimerCurr -= Time.deltaTime;

            //distance between the start and their current positon
            dist = Vector3.Distance(playerRb.position, startPos); 

            yield return new WaitForEndOfFrame();

        }

        // For example, if the bus has covered 2 m after 1.2 s, the loop ends with 0.8 s left, so
        // the result is false and the music and isChecking are restored. When time runs out,
        // isChecking stays true. This result is a local; the isKillBox field is not changed.
        bool isKillBox = endTimerCurr <= 0;

        if (!isKillBox) { //if not, restore music and dont execute kill box
            GameMaster.script.music.fade(ConfigHandler.Config.bgmLevel, 20, 1);
            isChecking = false;
        }
          


        events.onFinishEndCheck.Invoke(isKillBox);
    }



    
}
