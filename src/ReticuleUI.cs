/*
 * Places a reticule image at the screen position of a world point seen by the HUD camera, and
 * shows or hides it. It starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReticuleUI : MonoBehaviour
{

    Image image;
    Vector2 targetPos;
    Vector3 screenPoint;
    public Camera hudCamera;

    void Awake()
    {
        image = GetComponent<Image>();
        activate(false);
    }

    public void setTarget(Vector3 worldSpacePos)
    {
        screenPoint = hudCamera.WorldToScreenPoint(worldSpacePos);
        // The depth component is dropped, and only the x and y pixels position the image.
        targetPos.x = screenPoint.x;
        targetPos.y = screenPoint.y;

        image.rectTransform.position = targetPos;
    }

    public void activate(bool isActive)
    {
        image.enabled = isActive;
    }
}
