/*
 * Names the keyboard and controller input kinds, separate from the global InputType enum.
 */
namespace InputTypes
{
    public enum InputType
    {
        KEYBOARD,
        CONTROLLER
    }
}
