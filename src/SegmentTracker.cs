/*
 * A plain class, not a component, that draws one minimap trail with a LineRenderer and keeps a
 * head icon on the tracked transform. The owner passes the trail points to updateLinePosition, and
 * reset clears the trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class SegmentTracker
{
  public LineRenderer lineRenderer;
  public Image playerImage;
  private Vector3 cachePos = new Vector3(0, 0, 0);
  private Vector3 cacheRotation = new Vector3(90, 0, 0);
  private Transform target;

  public SegmentTracker(MiniMapTarget miniMapTarget, LineRenderer line, Image image)
  {
    lineRenderer = line;
    playerImage = image;
    target = miniMapTarget.target;
    playerImage.gameObject.name = $"SegmentTracker: {miniMapTarget.id}";
    lineRenderer.material.shader = Shader.Find("Unlit/Color");
    setLineColor(miniMapTarget.color);
  }

  public void updateLinePosition(Vector3[] positions)
  {
    // Returns once the icon has been destroyed, since destroyed Unity objects compare as false.
    if (!playerImage)
    {
      return;
    }
    updateHead();
    setPositions(positions);
  }

  private void updateHead()
  {
    cachePos = target.position;
    cachePos.y = target.position.y + 10f;
    playerImage.rectTransform.position = cachePos;
    Vector3 targetAngles = target.rotation.eulerAngles;
    // The icon keeps X at 90 from the cached field and turns with the target's yaw minus 90, so a
    // target at yaw 180 gives an icon yaw of 90.
    cacheRotation.y = targetAngles.y - 90;
    cacheRotation.z = targetAngles.z;
    playerImage.rectTransform.rotation = Quaternion.Euler(cacheRotation);
  }

  private void setPositions(Vector3[] positions)
  {
    if (lineRenderer)
    {
      lineRenderer.positionCount = positions.Length;
      lineRenderer.SetPositions(positions);
    }
  }

  public void reset()
  {
    lineRenderer.positionCount = 0;
  }

  private void setLineColor(Color color)
  {
    playerImage.color = color;
    lineRenderer.material.color = color;
  }
}
