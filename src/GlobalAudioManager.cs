using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalAudioManager : MonoBehaviour
{
	private MultiplayerController controller;

	public AudioSource countdown;

    // Start is called before the first frame update
    void Start()
    {
    	controller = MultiplayerController.script;
    	controller.onGameStart += playCountdown;

    }

    // Update is called once per frame
    void Update()
    {
    
    }

  void playCountdown()
  {
  	countdown.Play();
  }
}
