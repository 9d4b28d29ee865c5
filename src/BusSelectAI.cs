/*
 * Drives a menu bus without player input. On start it swaps in its own drive config, pauses the
 * drive script's input and launches the bus forward. Each frame it turns the public driveInput and
 * drift values into steering and motor on the drive state. It destroys itself when a game-state or
 * multiplayer controller exists.
 */
using UnityEngine;

public class BusSelectAI : MonoBehaviour
{
	public NetworkDriveConfig driveConfig;
	public NetworkDrive driveScript;
	public Vector2 driveInput;
	public bool drift;
	public Animator anim;
	Rigidbody rb;

	void Awake()
	{
		driveScript = GetComponent<NetworkDrive>();
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
	}

	void Start()
	{
		if (GameStateHandler.script != null || MultiplayerController.script != null)
		{
			
			Destroy(this);
			return;
		}

		anim.enabled = true;
		takeOverDrive();
		
		rb.AddForce(transform.forward * driveConfig.startSpeed, ForceMode.VelocityChange);
	}

	void Update()
	{
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("Stay"))
		{
			// Heavy drag while the animator's first layer sits in its "Stay" state brings the bus
			// to rest; the low value elsewhere lets it roll freely.
			rb.drag = 5;
		}
		else
		{
			rb.drag = 0.05f;
		}
		
		useAnimatedInput(driveScript.state, driveScript.config);
	}

	public void leave()
	{
		rb.drag = 0.05f;
		anim.Play("Out");
	}
	
	public void remove()
	{
		Destroy(anim);
		Destroy(this);
	}
	
	private void takeOverDrive()
	{
		driveScript.config = driveConfig;
		driveScript.pauseInput();
	}

	private void useAnimatedInput(NetworkDriveState state, NetworkDriveConfig config)
	{
		driveScript.state.tokyoDrift = drift;
		
		state.currentSteering = driveInput.x * config.maxSteering;
		state.visualSteering = state.currentSteering;
		
		// Motor uses half the config maximum: driveInput.y of 1 with maxMotor 100 gives 50.
		state.currentMotor = driveInput.y * config.maxMotor / 2;
	}
}
