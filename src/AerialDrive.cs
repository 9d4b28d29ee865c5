/*
 * Each frame of the aerial driving state runs the base drive loop, hands the cave water a step of
 * waterSpeed times the frame time, then passes the water's resulting height to the underwater
 * check and the drop-off manager.
 */
using UnityEngine;

public class AerialDrive : DriveState
{
    public CaveWater caveWater;
    public CheckUnderwater checkUnderwater;
    float waterSpeed = 0.5f;

    void Awake()
    {
        checkUnderwater = FindObjectOfType<CheckUnderwater>();
        caveWater = FindObjectOfType<CaveWater>();
    }

    public override void trigger(GameStateNames.GameStateName previousState)
    {
        base.trigger(previousState);
    }

    public override void exit()
    {
        base.exit();
    }

    public override void loop()
    {
        base.loop();

        caveWater.setWaterHeight(waterSpeed * Time.deltaTime);
        checkUnderwater.setWaterLevel(caveWater.transform.position.y);
        DropOffManager.script.setHeights(caveWater.transform.position.y);
    }

    
}
