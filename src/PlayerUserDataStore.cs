/*
 * Rewired user data store whose load, save, initialize and controller-connection hooks all do
 * nothing. Controller maps and input behaviours are therefore neither saved nor restored through
 * this store.
 */
using UnityEngine;
using Rewired.Data;
using Rewired;

public class PlayerUserDataStore : UserDataStore {
    public override void Load()
    {

    }

    public override void SaveControllerData( ControllerType type, int id)
    {

    }

    public override void LoadControllerData( ControllerType type, int id)
    {

    }

    public override void LoadPlayerData( int id)
    {

    }

   

    public override void SaveControllerData( int player, ControllerType type, int controllerId)
    {

    }

    public override void LoadControllerData( int player, ControllerType type, int controllerId)
    {

    }

    public override void Save()
    {

    }

    protected override void OnInitialize()
    {

    }

    public override void SavePlayerData( int id)
    {

    }

    public override void LoadInputBehavior( int id1, int id2)
    {

    }

    public override void SaveInputBehavior( int id1, int id2)
    {

    }



    /// <summary>
    /// Connecting or disconnecting a controller triggers no load or save here.
    /// </summary>
    protected override void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {

    }

    protected override void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {

    }
}
