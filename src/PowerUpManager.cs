/*
 * Holds one player's power-ups, found among its children, and turns the "Use Power Up" button into
 * Photon RPCs. earnPowerUp stores at most one available power-up. One press in Update makes it
 * active and sends its activate RPC to all clients, and a later press sends its interactive RPC if
 * it has one. Each handler acts only when the sent id matches this manager's player. A power-up's
 * onDeactivateCallback clears the active slot so the next one can be used.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using System;

public class PowerUpManager : MonoBehaviourPun {
    private Dictionary<PowerUpNames, PowerUp> powerUps;
    public GameObject powerUpGo;
    private SegmentManager mySegmentManager;
    private NetworkPlayer player;
    private Rigidbody rb;
    public GameObject collideGo;
    private PowerUpNames availablePowerUp = PowerUpNames.None;
    private PowerUpNames activePowerUp = PowerUpNames.None;
    public Action<PowerUpNames> earnPowerUpCallback = (PowerUpNames powerUpName) => { };
    public Action<PowerUpNames> usePowerUpCallback = (PowerUpNames powerUpName) => { };
    /// <summary>
    /// Every value earnPowerUp can choose needs an entry here, since Update indexes this map
    /// directly.
    /// </summary>
    private Dictionary<PowerUpNames, string> powerUpActivates = new Dictionary<PowerUpNames, string>() {
        {PowerUpNames.Boost, "useBoost"},
        {PowerUpNames.Missile, "openMissile"},
        {PowerUpNames.Ramp, "openShovel"}
    };

    /// <summary>
    /// Power-ups that take a second press while active; here only Missile, whose second press
    /// fires.
    /// </summary>
    private Dictionary<PowerUpNames, string> powerUpInteractive = new Dictionary<PowerUpNames, string>() {
        {PowerUpNames.Missile, "shootMissile"}
    };
    private Rewired.Player playerInput;
    public bool isDisabled = false;

    void Awake() {
        mySegmentManager = GetComponent<SegmentManager>();
        player = GetComponent<NetworkPlayer>();
        rb = GetComponent<Rigidbody>();
        powerUps = new Dictionary<PowerUpNames, PowerUp>();

        foreach(PowerUp powerUp in GetComponentsInChildren<PowerUp>()) {
            powerUps.Add(powerUp.powerUpName, powerUp);
            powerUp.onDeactivateCallback = finishPowerUp;
            deactivate(powerUp.powerUpName);
        }
    }

    void Start() {
         playerInput = ReInput.players.GetPlayer(0);
         PowerUpRamp ramp = powerUps[PowerUpNames.Ramp] as PowerUpRamp;
         ramp.onCollideWithSegment += closeShovel; 
         // The ramp closes on its first segment hit or after RAMP_ACTIVE_TIME seconds; activating
         // again cancels a pending close and restarts the timer.
         ramp.onActivateCallback += () => {
             CancelInvoke("closeShovel");
             Invoke("closeShovel", MultiplayerConfig.RAMP_ACTIVE_TIME);
         };
    }

    public PowerUp getPowerUp(PowerUpNames name) {
        return powerUps[name];
    }
    
    public void earnPowerUp(int powerUpOverride = -1) {
        if(availablePowerUp == PowerUpNames.None) {
            if(powerUpOverride < 0) {
                // Random.Range with ints excludes the upper bound, so with four enum names the
                // result is 1, 2 or 3; 0 is never drawn.
                powerUpOverride = UnityEngine.Random.Range(1, Enum.GetNames(typeof(PowerUpNames)).Length);
            }
            availablePowerUp = (PowerUpNames) powerUpOverride;
            earnPowerUpCallback(availablePowerUp);
        }
    }

    void Update() {
        // Only the owning client reads input; copies of other players stop here.
        if(isDisabled || !photonView || !photonView.IsMine) {
            return;
        }
        bool usePowerUp = playerInput.GetButtonDown("Use Power Up");

        // fire missle
        if(usePowerUp && activePowerUp != PowerUpNames.None && powerUpInteractive.ContainsKey(activePowerUp)) {
            photonView.RPC(powerUpInteractive[activePowerUp], RpcTarget.All, player.playerId);
        }

        // use powerup
        else if(usePowerUp && availablePowerUp != PowerUpNames.None && activePowerUp == PowerUpNames.None) {
            // The callback and the RPC read activePowerUp after it is set, and the available slot
            // is cleared afterwards so earnPowerUp can fill it again.
            activePowerUp = availablePowerUp;
            usePowerUpCallback(activePowerUp);
            photonView.RPC(powerUpActivates[activePowerUp], RpcTarget.All, player.playerId);
            availablePowerUp = PowerUpNames.None;
        }
    }

    [PunRPC]
    public void useBoost(string otherPlayerId) {
        if(otherPlayerId == player.playerId) {
            powerUps[PowerUpNames.Boost].activate();
        }
    }

    [PunRPC]
    public void openMissile(string otherPlayerId) {
        if(otherPlayerId == player.playerId) {
            (powerUps[PowerUpNames.Missile] as PowerUpMissileLauncher).activate();
        }
    }

    [PunRPC]
    public void shootMissile(string otherPlayerId) {
        if(otherPlayerId == player.playerId) {
            (powerUps[PowerUpNames.Missile] as PowerUpMissileLauncher).shootOneMissile(rb.velocity.magnitude);
        }
    }
    /// <summary>
    /// Called locally by the ramp's segment-hit event or the Invoke timer, then closes the shovel
    /// on all clients.
    /// </summary>
    public void closeShovel() {
        photonView.RPC("closeShovelRPC", RpcTarget.All, player.playerId);
    }
    [PunRPC]
    public void openShovel(string otherPlayerId) {
        if(otherPlayerId == player.playerId) {
            (powerUps[PowerUpNames.Ramp] as PowerUpRamp).activate();
        }
    }
    
    [PunRPC]
    public void closeShovelRPC(string otherPlayerId) {
        if(otherPlayerId == player.playerId) {
            (powerUps[PowerUpNames.Ramp] as PowerUpRamp).deactivate();
        }
    }

    private void deactivate(PowerUpNames powerUp) {
        if(!powerUps.ContainsKey(powerUp)) {
            Debug.Log("Missing: " + powerUp);
        }
        powerUps[powerUp].deactivate();
    }

    private void finishPowerUp() {
        activePowerUp = PowerUpNames.None;
    }

    private void OnCollisionEnter(Collision col) {
        if(powerUps == null || !powerUps.ContainsKey(PowerUpNames.Ramp)) {
            return;
        }
        PowerUpRamp shovel = powerUps[PowerUpNames.Ramp] as PowerUpRamp;
                    
        foreach (ContactPoint contact in col.contacts) {
            // Only contacts on the collider named like collideGo reach the ramp, and the loop
            // stops at the first contact the ramp reports as a segment hit.
            if(contact.thisCollider.name == collideGo.name && shovel.rampOnCollisionEnter(col, contact, mySegmentManager)) {
                return;
            }
        }
    }
}
