/*
 * In Awake, deactivates every light preset, then activates one chosen at random; the array needs
 * at least one entry.
 */
using UnityEngine;

public class RandomChildSelect : MonoBehaviour
{

    public GameObject[] lightPresets;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        foreach (GameObject l in lightPresets)
        {
            l.SetActive(false);
        }

        int index = UnityEngine.Random.Range(0, lightPresets.Length);
        lightPresets[index].SetActive(true);
    }
    void Update()
    {
        
    }
}
