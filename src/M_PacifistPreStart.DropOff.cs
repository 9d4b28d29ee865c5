/*
 * The drop-off of the local bus in the pacifist mode, which has no power-ups. When the bus enters
 * an active drop-off with passengers on board, its player grows the bus by the passengers
 * delivered on every client, and the drop-off is handed to the master client, which moves it
 * elsewhere. Other players' buses are handled on their own clients. The bus's arrow follows the
 * active drop-offs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class M_PacifistPreStart
{
  void prepareDropOff(Bus bus)
  {
    NetworkPlayer player = bus.GetComponent<NetworkPlayer>();

    DropOffManager.script.onEnterCallback += (DropOff dropOff, GameObject busGo) =>
    {
      if (busGo == bus.gameObject && bus.passengerCount > 0)
      {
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
