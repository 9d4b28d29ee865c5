/*
 * Scrolls the main and detail textures of one material horizontally at separate speeds. Each
 * offset is Time.time times its speed, so speed1 0.1 gives offset 0.5 after 5 seconds. mat must
 * index a material on this renderer.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    public int mat; //mat index
    public float speed1;
    public float speed2;


    private Renderer rend;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        float offset1 = Time.time * speed1;
        float offset2 = Time.time * speed2;
        

        Material material = rend.materials[mat];
        material.SetTextureOffset("_MainTex", new Vector2(offset1, 0));
        material.SetTextureOffset("_DetailAlbedoMap", new Vector2(offset2, 0));

    }
}
