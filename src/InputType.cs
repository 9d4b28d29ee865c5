/// <summary>
/// Names two input kinds, keyboard and controller, in the global namespace.
/// </summary>
public enum InputType
{
	Keyboard,
    Controller
}
