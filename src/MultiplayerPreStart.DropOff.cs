/*
 * The drop-off of the local bus in multiplayer. When the bus enters an active drop-off with
 * passengers on board, it earns a power-up if it brought at least POWER_UP_PASSENGER_COST
 * passengers, its player grows the bus by the passengers delivered on every client, and the
 * drop-off is handed to the master client, which moves it elsewhere. Other players' buses are
 * handled on their own clients. The bus's arrow follows the active drop-offs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MultiplayerPreStart
{
  void prepareDropOff(Bus bus)
  {
    NetworkPlayer player = bus.GetComponent<NetworkPlayer>();
    PowerUpManager powerUpManager = bus.GetComponent<PowerUpManager>();

    DropOffManager.script.onEnterCallback += (DropOff dropOff, GameObject busGo) =>
    {
      if (busGo == bus.gameObject && bus.passengerCount > 0)
      {
        if (bus.passengerCount >= MultiplayerConfig.POWER_UP_PASSENGER_COST)
        {
          powerUpManager.earnPowerUp();
        }
        player.propagateFoundDropOff();
        DropOffCommunicator.script.consumeDropOff(dropOff);
      }
    };

    DropOffManager.script.onActivateDropOffCallback += (HashSet<DropOff> activeDropOffs) =>
    {
      bus.arrow.init(activeDropOffs);
    };

    DropOffManager.script.onDeactivateDropOffCallback += (DropOff dropOff, HashSet<DropOff> activeDropOffs) =>
    {
      bus.arrow.init(activeDropOffs);
    };
  }
}
