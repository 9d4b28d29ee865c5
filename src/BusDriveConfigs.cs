/*
 * Builds, on Awake, a lookup from each BusDriveConfig value (CLASSIC, ENDLESS, LOBBY) to the
 * matching NetworkDriveConfig field set on this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusDriveConfigs : MonoBehaviour
{
    public NetworkDriveConfig classic;
    public NetworkDriveConfig endless;
    public NetworkDriveConfig lobby;
    public Dictionary<BusDriveConfig, NetworkDriveConfig> driveConfigs;

    private void Awake()
    {
        driveConfigs = new Dictionary<BusDriveConfig, NetworkDriveConfig>
        {
            { BusDriveConfig.CLASSIC, classic},
            { BusDriveConfig.ENDLESS, endless},
            { BusDriveConfig.LOBBY, lobby},
        };
    }
}
