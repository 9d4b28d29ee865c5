/*
 * Plays an intro camera move. It switches off the network camera's own control and places the
 * camera at an offset in front of the target. The offset is per map or a default, and the default
 * height is snapped relative to the ground below. Each frame the camera drifts up and turns to
 * look just above the target. When the loop ends the camera is re-enabled; stop() ends the move
 * early and also re-enables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraStartAnim : MonoBehaviour {
    public static Vector3 DEFAULT_START_OFFSET = new Vector3(-5, 0, 60);
    public static Dictionary<MapNames.Map, Vector3> START_POSITION_OFFSETS = new Dictionary<MapNames.Map, Vector3>() {
        { MapNames.Map.MUSEUM, new Vector3(-5, 2, 60) },
    };
    private IEnumerator anim;
    private NetworkCamera cam;
    public static CameraStartAnim script;


    public void play(NetworkCamera cam, Transform target, MapNames.Map mapName) {
        anim = startAnimation(cam, target, mapName);
        this.cam = cam;
        // Set on play, so the most recently played instance is the one reachable statically.
        script = this;
        StartCoroutine(anim);
    }

    public void stop() {
        if (anim != null) {
            StopCoroutine(anim);
            cam.enabled = true;
        }
    }

    IEnumerator startAnimation(NetworkCamera cam, Transform target, MapNames.Map mapName) {
        cam.enabled = false;
        Vector3 startPos = getStartPos(target, mapName);
        cam.transform.position = startPos;
        float dot = Vector3.Dot(startPos - target.position, target.forward);
        float dist = Vector3.Distance(cam.transform.position, target.position);
        while (dot > -10 && dist < 100) {
            // Lerp from a toward a + 2·up by a factor of deltaTime moves the camera 2·deltaTime
            // units per frame, about 2 units a second along target.up.
            cam.transform.position = Vector3.Lerp(cam.transform.position, cam.transform.position + target.up * 2, Time.deltaTime);
            Quaternion targetRotation = Quaternion.LookRotation(target.position + target.up * 2 - cam.transform.position, target.up);
            cam.transform.rotation = targetRotation;
            dot = Vector3.Dot(startPos - target.position, target.forward);
            dist = Vector3.Distance(cam.transform.position, target.position);
            yield return new WaitForEndOfFrame();
        }
        cam.enabled = true;
        anim = null;
    }

    private static Vector3 getStartPos(Transform target, MapNames.Map mapName) {
        Vector3 offset = START_POSITION_OFFSETS.ContainsKey(mapName) ? START_POSITION_OFFSETS[mapName] : DEFAULT_START_OFFSET;
        // Offset axes are in the target's frame (x right, y up, z forward); the default (-5, 0,
        // 60) puts the camera 60 units ahead and 5 to the left.
        Vector3 startPos = target.position + target.forward * offset.z + target.right * offset.x + target.up * offset.y;
        // Only maps without a listed offset are snapped; listed maps keep their offset height.
        startPos.y = START_POSITION_OFFSETS.ContainsKey(mapName) ? startPos.y : snapToGround(startPos);
        return startPos;
    }

    private static float snapToGround(Vector3 startPos) {
        RaycastHit hit;
        if (Physics.Raycast(startPos, Vector3.down, out hit)) {
            // Example: ground hit 12 units below gives y - 7, leaving the start 5 units above the
            // hit point.
            return startPos.y - (hit.distance - 5);
        }
        return startPos.y;
    }
}
