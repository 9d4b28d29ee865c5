/*
 * Each frame shows the filter object while this transform is below waterLevel and hides it
 * otherwise; setWaterLevel moves that threshold.
 */
using UnityEngine;

public class CheckUnderwater : MonoBehaviour
{
    public GameObject filter;
    public float waterLevel;
    private void Start()
    {
    }

    private void Update()
    {
        if (transform.position.y < waterLevel)
        {
            filter.SetActive(true);
        }
        else
        {
            filter.SetActive(false);
        }
    }

    public void setWaterLevel(float height)
    {
        waterLevel = height;
    }
}
