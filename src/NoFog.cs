/*
 * Turns scene fog off just before its camera renders, then restores the fog setting read at Start,
 * so only this camera draws without fog.
 */
using UnityEngine;

//for reflective surface, turn off fog then turn it back on. Prob not the best solution but couldn't get better one

public class NoFog : MonoBehaviour
{
    
    bool doWeHaveFogInScene;

    void Start()
    {
        doWeHaveFogInScene = RenderSettings.fog;
    }



    void OnPreRender()
    {
        RenderSettings.fog = false;
    }


    void OnPostRender()
    {
        RenderSettings.fog = doWeHaveFogInScene;
    }
}
