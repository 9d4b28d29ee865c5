/*
 * Persistent singleton that spawns the selected bus prefab, attaches a guidance arrow to it and
 * hands the drive settings to the new Bus. The bus type comes from the static
 * GameMaster.gameModeConfig unless it is passed to createSinglePlayerBus. The drive settings are
 * looked up in GameMaster.script.busDriveConfigs by the given key, so GameMaster's Awake must
 * already have run. updateArrowPosition sets the arrow's offset and scale for a camera view, and
 * spawning calls it with the third-person view.
 */
using UnityEngine;

public class BusFactory : MonoBehaviour {
    [Header("Bus Components")]
    public GameObject gps;
    public GameObject arrow;
    public static BusFactory script;
    public BusPrefabs busPrefabs;
    public Color busColor;

    void Awake() {
        // Only the first instance survives scene loads. Any later copy from a reloaded scene
        // destroys itself, so script keeps pointing at the original.
        if (!script) {
            DontDestroyOnLoad(this.gameObject);
            script = this;
            busColor = Color.red;
        } else {
            Destroy(this.gameObject);
        }
    }
    private BusNames.BusName getActiveBus() {
        return GameMaster.gameModeConfig.bus;
    }

    public BusPrefab getSelectedBus() {
        return busPrefabs.getBusPrefab(getActiveBus());
    }

    public Bus createBus(BusDriveConfig driveConfig) {
        // The default spawn point is 100 units above the origin, with no rotation.
        return createBus(new Vector3(0f, 100f, 0f), Quaternion.identity, driveConfig);
    }

    public Bus createBus(Vector3 spawnPos, Quaternion spawnRot, BusDriveConfig driveConfig) {
        return createSinglePlayerBus(getActiveBus(), spawnPos, spawnRot, driveConfig);
    }
    public Bus createSinglePlayerBus(BusNames.BusName type, Vector3 spawnPos, Quaternion spawnRot, BusDriveConfig driveConfigType) {
        var driveConfig = GameMaster.script.busDriveConfigs.driveConfigs[driveConfigType];
        var spawnedBus = Instantiate(busPrefabs.getBusPrefab(type).segment1, spawnPos, spawnRot);
        // The arrow is created as a child of the bus so that it moves with it. Its local rotation
        // is then zeroed so it starts aligned with the bus.
        var arrow = Instantiate(BusFactory.script.arrow, Vector3.zero, Quaternion.identity, spawnedBus.transform);
        arrow.transform.SetParent(spawnedBus.transform);
        arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
        updateArrowPosition(arrow, CameraState.THIRD_PERSON);
        var bus = spawnedBus.GetComponent<Bus>();
        // When the Bus has no components set, the drive config is skipped, but the arrow is still
        // linked.
        if (bus.components != null) {
            bus.components.drive.config = driveConfig;
        }
        bus.arrow = arrow.GetComponent<GPSArrow>();
        return bus;
    }

    public BusPrefab getBusPreview(BusNames.BusName preview) {
        return busPrefabs.getBusPrefab(preview);
    }

    /// <summary>
    /// Views other than these two cases leave the arrow at the bus's local origin and keep its
    /// current scale.
    /// </summary>
    public static void updateArrowPosition(GameObject arrow, CameraState view) {
        Vector3 localPosition = Vector3.zero;
        switch(view) {
            case CameraState.FIRST_PERSON:
                localPosition = new Vector3(0, 4.5f, 20);
                arrow.transform.localScale = new Vector3(2,2,2);
                break;
            case CameraState.THIRD_PERSON:
                localPosition = new Vector3(0, 15, 15);
                arrow.transform.localScale = new Vector3(5,5,5);
                break;
        }
        arrow.transform.localPosition = localPosition;
    }


}
