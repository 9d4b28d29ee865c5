/*
 * Scrolls the main and detail textures of one material with two-dimensional speeds, so each
 * texture can move on both axes: speed (0.1, 0.2) gives offset (1, 2) after 10 seconds.
 */
using UnityEngine;

public class TextureScroll1 : MonoBehaviour
{
    public int mat; //mat index
    public Vector2 speed1;
    public Vector2 speed2;


    private Renderer rend;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        Vector2 offset1 = Time.time * speed1;
        Vector2 offset2 = Time.time * speed2;
        

        Material material = rend.materials[mat];
        material.SetTextureOffset("_MainTex", offset1);
        material.SetTextureOffset("_DetailAlbedoMap", offset2);

    }
}
