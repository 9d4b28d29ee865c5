using UnityEngine;

[ExecuteInEditMode]
public class ProjectorScaleLocal : MonoBehaviour
{
  public Projector proj;
  void Start()
  {
  	proj = GetComponent<Projector>();
  }

  void Awake()
  {
  }

  // Update is called once per frame
  void Update()
  {
    proj.orthographicSize = transform.parent.localScale.z / 2;
    proj.aspectRatio = transform.parent.localScale.x / transform.parent.localScale.z;
  }
}
