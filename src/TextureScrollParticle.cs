/*
 * Scrolls only the main texture of one material on this renderer, with offset Time.time times
 * speed; speed (0, 0.5) gives (0, 1) after 2 seconds.
 */
using UnityEngine;

public class TextureScrollParticle : MonoBehaviour
{
    public int mat; //mat index
    public Vector2 speed;
    


    private Renderer rend;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        Vector2 offset = Time.time * speed;
        rend.materials[mat].SetTextureOffset("_MainTex", offset);

    }
}
