/*
 * Keeps minimap arrows keyed by target id. addPOI builds an arrow from the config for its PoiName
 * and stores a POITarget. updateArrowPositions repositions each arrow and drops those whose target
 * or center has been destroyed. The remove methods destroy arrows by id or all at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POITracker : MonoBehaviour {

    public RectTransform container;
    public GameObject arrowPrefab;
    public PoiConfigs configs;

    Dictionary<string, POITarget> targets;

    public bool isStart = false;

    // Use this for initialization
    void Awake() {
        targets = new Dictionary<string, POITarget>();
    }

    public void updateArrowPositions() {

        // The keys are copied so entries can be removed while looping.
        List<string> removeIds = new List<string>(targets.Keys);

        // iterate through our items to track
        foreach (string key in removeIds) {
            POITarget poiTarget = targets[key];
            // lazily determine if we have to remove this target
            if (poiTarget.target == null || poiTarget.center == null) {
                targets.Remove(key);
                Destroy(poiTarget.arrow.gameObject);
            } else {
                poiTarget.updateArrowWorldPosition();
            }
        }
    }

    public void addPOI(MiniMapTarget miniMapTarget, Transform center, PoiName poiName) {

        // A second add with the same id is ignored, keeping the first arrow and its center.
        if (targets.ContainsKey(miniMapTarget.id)) {
            return;
        }

        // The dictionary indexer throws if no config exists for this PoiName.
        PoiConfig config = configs.configMap()[poiName];

        GameObject go = Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity, transform);
        Image poiImage = applyImageConfig(miniMapTarget, go, config);

        go.SetActive(true);
        go.transform.localEulerAngles = Vector3.zero;

        POITarget poiTarget = new POITarget(miniMapTarget.id, poiImage, miniMapTarget.target, center, config.alwaysShow);
        targets.Add(miniMapTarget.id, poiTarget);
    }

    public void removeAll() {
        foreach (KeyValuePair<string, POITarget> kvp in targets) {
            if (kvp.Value.arrow != null) {
                Destroy(kvp.Value.arrow.gameObject);
            }
        }

        targets = new Dictionary<string, POITarget>();
    }

    public void removeTargetById(string id) {
        if (targets.ContainsKey(id)) {
            // destroy the go
            POITarget poiTarget = targets[id];
            //  then remove the entry
            targets.Remove(id);
            Destroy(poiTarget.arrow.gameObject);
        }
    }

    private Image applyImageConfig(MiniMapTarget miniMapTarget, GameObject go, PoiConfig config) {
        // assign image component
        Image image = go.GetComponent<Image>();
        image.sprite = config.sprite;
        // Dynamic-color configs take the target's own color; all others use the config's fixed
        // color.
        image.color = config.isDynamicColor ? miniMapTarget.color : config.color;
        
        image.GetComponent<RectTransform>().sizeDelta = config.dimensions;
        return image;
    }
}
