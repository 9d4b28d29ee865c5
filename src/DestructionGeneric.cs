/*
 * Each frame it checks whether the FixedJoint is gone (Unity destroys a broken joint, so the
 * reference then tests false). The first time it finds the joint gone, it turns off every lamp and
 * gives every mesh the off material. isDestroyed stops this from running again.
 */
using UnityEngine;

public class DestructionGeneric : MonoBehaviour
{
    public FixedJoint joint;
    public GameObject[] lamps;
    public MeshRenderer[] meshes;
    public Material off;
    public bool isDestroyed;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!joint && !isDestroyed)
        {
            foreach (var g in lamps)
            {
                g.SetActive(false);
            }

            foreach (var mr in meshes)
            {
                mr.material = off;
            }

            isDestroyed = true;
        }
    }
}
