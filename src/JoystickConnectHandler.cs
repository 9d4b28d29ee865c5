/*
 * Turns two parameterless callbacks into handlers for Rewired's global controller connect and
 * disconnect events, firing them only for joysticks. The constructor subscribes at once, and
 * Unregister removes the same handlers.
 */
using System;
using Rewired;

public class JoystickConnectHandler
{
    /// <summary>
    /// The lambdas are kept in fields because removing an event handler needs the same delegate
    /// instance; a fresh lambda in Unregister would not match and would stay subscribed.
    /// </summary>
    private Action<ControllerStatusChangedEventArgs> _onConnected;
    private Action<ControllerStatusChangedEventArgs> _onDisconnected;

    public JoystickConnectHandler(Action joystickConnected, Action joystickDisconnected)
    {
        RegisterOnConnect(joystickConnected, joystickDisconnected);
    }

    private void RegisterOnConnect(Action joystickConnected, Action joystickDisconnected)
    {
        _onConnected = (controllerEvent) =>
        {
            if (controllerEvent.controllerType == ControllerType.Joystick)
            {
                joystickConnected.Invoke();
            }
        };
        _onDisconnected = (controllerEvent) =>
        {
            if (controllerEvent.controllerType == ControllerType.Joystick)
            {
                joystickDisconnected.Invoke();
            }
        };
        ReInput.ControllerConnectedEvent += _onConnected;
        ReInput.ControllerDisconnectedEvent += _onDisconnected;
    }

    /// <summary>
    /// ReInput's events are static, so until this runs they keep this handler and both callbacks
    /// reachable.
    /// </summary>
    public void Unregister()
    {
        ReInput.ControllerConnectedEvent -= _onConnected;
        ReInput.ControllerDisconnectedEvent -= _onDisconnected;
    }
}
