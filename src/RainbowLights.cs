/*
 * Cycles the headlight colour through the gradient, also in edit mode. t wraps from above 1 back
 * to 0, so speed 0.5 gives a two-second cycle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RainbowLights : MonoBehaviour
{
    public Light headlight;
    public float speed;

    public Gradient grad;


    public float t;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        t += Time.deltaTime*speed;
        if (t > 1)
            t = 0;

        headlight.color = grad.Evaluate(t);
    }
}
