/*
 * Fills its transform with one prefab instance per player name, stacked downward by the prefab's
 * height. Each call to createPlayerList destroys the previous instances and rebuilds the list.
 */
using UnityEngine;

public class MultiplayerMenuPlayerNames: MonoBehaviour
{
    public GameObject prefab;
    GameObject[] elements;
    /// <summary>
    /// 60 is only a fallback; Start replaces it with the prefab's RectTransform height.
    /// </summary>
    float height = 60;

    void Start()
    {
        this.height = prefab.GetComponent<RectTransform>().sizeDelta.y;
    }

    public void createPlayerList(string[] names)
    {
        clearPlayerList();
        elements = new GameObject[names.Length];
        for (var i = 0; i < names.Length; i += 1) {

            GameObject panel = Instantiate(prefab, Vector3.zero, Quaternion.identity, this.transform);
            panel.GetComponent<MenuPlayerName>().setName(names[i]);
            panel.transform.localPosition = calcPosition(i);
            elements[i] = panel;
        }
    }

    public void clearPlayerList()
    {
        if (elements != null)
        {
            // The array is kept after destroying; the next createPlayerList replaces it.
            for (var i = 0; i < elements.Length; i += 1)
            {
                Destroy(elements[i]);
            }
        }
    }


    /// <summary>
    /// With height 60, index 2 gives a local y of -120.
    /// </summary>
    Vector3 calcPosition(int count)
    {
        return new Vector3(0, count * -height, 0);
    }
}
