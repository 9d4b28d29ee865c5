using System;
using Rewired;

public class JoystickConnectHandler
{
    public JoystickConnectHandler(Action joystickConnected, Action joystickDisconnected)
    {
        RegisterOnConnect(joystickConnected, joystickDisconnected);
    }

    private void RegisterOnConnect(Action joystickConnected, Action joystickDisconnected)
    {
        ReInput.ControllerConnectedEvent += (controllerEvent) =>
        {
            if (controllerEvent.controllerType == ControllerType.Joystick)
            {
                joystickConnected.Invoke();
            }
        };
        ReInput.ControllerDisconnectedEvent += (controllerEvent) =>
        {
            if (controllerEvent.controllerType == ControllerType.Joystick)
            {
                joystickDisconnected.Invoke();
            }
        };
    }
}
