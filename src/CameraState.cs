/// <summary>
/// Names four camera modes: first person, third person, cinematic and end-game views.
/// </summary>
public enum CameraState
{
	FIRST_PERSON,
	THIRD_PERSON,
	CINEMATIC,
	END_GAME
}
