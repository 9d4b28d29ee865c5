using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "POIConfigs", menuName = "POIConfigs")]
public class PoiConfigs : ScriptableObject {

    public PoiConfig[] configs;
    // NOTE: pretty sure this get's wiped between scenes so we're lazy loading when we need it. 
    Dictionary<PoiName, PoiConfig> _configMap;

    void lazyLoadConfig() {
        _configMap = new Dictionary<PoiName, PoiConfig>();
        foreach (PoiConfig config in configs) {
            _configMap[config.name] = config;
        }
    }

    public Dictionary<PoiName, PoiConfig> configMap() {
        if (_configMap == null) {
            lazyLoadConfig();
        }
        return _configMap;
    }


}
