/*
 * Gives the sun a random rotation in Awake: X is drawn between rangeX.x and rangeX.y, Y between
 * rangeY.x and rangeY.y, and Z stays 0. For example, ranges (30, 60) and (0, 360) tilt it 30 to 60
 * degrees.
 */
using UnityEngine;

public class RandomizeSun : MonoBehaviour
{

    private float angleX;
    private float angleY;

    public Vector2 rangeX; //decides random X rotation range based on x and y coordinates
    public Vector2 rangeY;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        
        angleX = Random.Range(rangeX.x, rangeX.y);
        angleY = Random.Range(rangeY.x, rangeY.y);

        transform.rotation = Quaternion.Euler(angleX, angleY, 0);

    }
    void Update()
    {
        
    }
}
