/*
 * Connects a PowerUpManager's events to the HUD. An earned power-up appears in the reserved slot,
 * and using it moves that sprite into the active slot and hides the reserve. The ramp and boost
 * start or reset the active slot's countdown, and the missile launcher's aim drives the reticule.
 * script holds the last instance to wake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpUIManager : MonoBehaviour
{
    public PowerUpUI activePowerUp;
    public PowerUpUI resevedPowerUp;
    public ReticuleUI reticuleUI;

    public PowerUpImage[] sprites;

    Dictionary<PowerUpNames, Sprite> images;

    [Serializable]
    public struct PowerUpImage
    {
        public PowerUpNames name;
        public Sprite sprite;
    }

    public static PowerUpUIManager script;
    void Awake()
    {
        script = this; 
    }

    void Start()
    {
        // Sprites are looked up by power-up name. A duplicate name in sprites makes Add throw, and
        // updateReservedPowerUp needs this dictionary built first.
        images = new Dictionary<PowerUpNames, Sprite>();

        foreach (var powerUp in sprites)
        {
            images.Add(powerUp.name, powerUp.sprite);
        }

        resevedPowerUp.turnOff();
    }

    public void assignPowerUpCallbacks(PowerUpManager powerUpManager)
    {
        powerUpManager.earnPowerUpCallback += updateReservedPowerUp;
        // The use handler is assigned rather than added, so it replaces any earlier use handler
        // while earn handlers accumulate.
        powerUpManager.usePowerUpCallback = usePowerUp;

        // as yields null if the manager returns another type for this name.
        PowerUpMissileLauncher missileLauncher = powerUpManager.getPowerUp(PowerUpNames.Missile) as PowerUpMissileLauncher;
        missileLauncher.onRayCastCallback = reticuleUI.setTarget;
        missileLauncher.onReticuleSetActive = reticuleUI.activate;

        PowerUpRamp ramp = powerUpManager.getPowerUp(PowerUpNames.Ramp) as PowerUpRamp;
        ramp.onActivateCallback += delegate { activePowerUp.setToActive(MultiplayerConfig.RAMP_ACTIVE_TIME); };
        ramp.onDeactivateCallback += activePowerUp.reset;

        PowerUpBoost boost = powerUpManager.getPowerUp(PowerUpNames.Boost) as PowerUpBoost;
        boost.onActivateCallback += delegate { activePowerUp.setToActive(MultiplayerConfig.INFINITE_BOOST_DURATION); };
        boost.onDeactivateCallback += activePowerUp.reset;
    }

    void updateReservedPowerUp(PowerUpNames newReservedPowerUp)
    {
        resevedPowerUp.turnOn();
        resevedPowerUp.updateImage(images[newReservedPowerUp]);
    }

    void usePowerUp(PowerUpNames usedActivePowerUp)
    {
        resevedPowerUp.turnOff();
        activePowerUp.updateImage(resevedPowerUp.getCurrentImage());
    }
}
