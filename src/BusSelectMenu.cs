/*
 * Shows a preview bus in the selection menu. Each preview sends the current bus out with its leave
 * animation, destroys it five seconds later, and spawns a new lobby-config bus at the spawn point
 * with its gameplay components turned off. A cloned material carries the picked color to transit
 * buses, and the color also goes to BusFactory for later spawns. useBusModel only stores the
 * choice in the saved config.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using ExitGames.Client.Photon;
using Helpers;

public class BusSelectMenu : MonoBehaviour
{
    
    public Transform spawnPoint;

	private GameObject[] currentSegments;
    private Bus currentBus;
    private int SEGMENT_COUNT = 2;
    public Material sharedDynamicMat;
    public Material sourceDynamicMat;
    public NetworkSegment segment;
    public Image desiredColor;

    void Awake()
    {
        disableAllCarAudio();
        // Cloning keeps color edits off the source material asset.
        sharedDynamicMat = new Material(sourceDynamicMat);
    }

    void Start()
    {
        desiredColor.color = ColorHelper.getRandomColor();
        onChangeColor();
        currentSegments = new GameObject[SEGMENT_COUNT];
    }

	public void useBusModel(BusNames.BusName busName)
	{
        ConfigHandler.Config.lastSelectedBus = busName;
        ConfigHandler.saveConfig();
    }
	public void previewBusModel(BusNames.BusName busName)
    { 
        // The coroutine runs up to its first yield right away, so it captures the old bus and
        // sends it off before currentBus is overwritten below.
        StartCoroutine(removeBusFromScene());
        currentBus = BusFactory.script.createSinglePlayerBus(busName, spawnPoint.position, spawnPoint.rotation, BusDriveConfig.LOBBY);
        if (busName == BusNames.BusName.TRANSIT){
			segment = currentBus.GetComponent<NetworkSegment>();
		    segment.applyDynamicMaterial(sharedDynamicMat);

        } else {
            // Non-transit buses get no material, so later color changes only reach BusFactory.
            segment = null;
        }
        removeUserInteraction(currentBus.gameObject);
	}

	private IEnumerator removeBusFromScene()
    {
		GameObject oldBus = null;
        if (currentBus)
        {
            oldBus = currentBus.gameObject;
            currentBus.GetComponent<BusSelectAI>().leave();
        }
		currentBus = null;
    	// The delay leaves time for the leave animation before the old bus is destroyed.
    	yield return new WaitForSeconds(5);
        deleteBusSegments(oldBus);
    }

    private void deleteBusSegments(GameObject oldBus)
    {
        Destroy(oldBus);

        for (int i = 0; i < SEGMENT_COUNT; i++)
        {
            Destroy(currentSegments[i]);
        }
    }

    private void removeUserInteraction(GameObject busGo)
    {
        busGo.GetComponent<Bus>().enabled = false;
        busGo.GetComponent<SegmentManager>().enabled = false;
        busGo.GetComponent<NetworkBoost>().enabled = false;
    }

    private void disableAllCarAudio()
    {
        CarAudio[] carAudios = FindObjectsOfType<CarAudio>();
        foreach(CarAudio carAudio in carAudios)
        {
            carAudio.enabled = false;
        }
    }

    public void onChangeColor()
    {
         sharedDynamicMat.color = desiredColor.color;
         BusFactory.script.busColor = desiredColor.color;

         if(segment != null)
         {
             segment.applyDynamicMaterial(sharedDynamicMat);
         }
    }

}
