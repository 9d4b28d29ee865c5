/*
 * Empty component marked to run in edit mode; it has no fields or behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneViewCameraProxy : MonoBehaviour
{
}
