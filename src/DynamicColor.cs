using UnityEngine;

/// <summary>
/// This script handles all the colors that change
/// dynamically
/// </summary>
public class DynamicColor : MonoBehaviour
{

    public int[] materialIndices;

    MeshRenderer renderer;

    void Awake()
    {
        renderer = GetComponent<MeshRenderer>();
    }

    public void applyDynamicBodyPart(Material mat)
    {
        Material[] matCopy = new Material[renderer.sharedMaterials.Length];

        // Copies the materials from previous frame
        for (int i = 0; i < matCopy.Length; i++)
        {
            matCopy[i] = renderer.sharedMaterials[i];
        }

        // Assigns all targeted material indices to the same material
        for (int i = 0; i < materialIndices.Length; i++)
        {
            matCopy[materialIndices[i]] = mat;
        }

        // Sets the materials for this frame
        renderer.sharedMaterials = matCopy;
    }
}
