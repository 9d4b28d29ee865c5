/*
 * Fills the results list with one activated copy of the row prefab per PlayerReport and sizes
 * content to fit. Start must have run first, because it reads the prefab's size.
 */
using UnityEngine;

public class MultiplayerEndResultUI : MonoBehaviour
{
    public GameObject rowPrefab;
    public Transform content;

    private float padding = 5;
    private Vector2 sizeDelta;

    private void Start()
    {
        sizeDelta = rowPrefab.GetComponent<RectTransform>().sizeDelta;
    }


    public void loadEndResult(PlayerReport[] multiplayerEndRows)
    {
        // Reserves one extra row's space: a 40-high prefab and 4 reports give (40 + 5) * 5 = 225.
        Vector2 totalContentSize =
            new Vector2(sizeDelta.x, (sizeDelta.y + padding) * (multiplayerEndRows.Length + 1));
        content.GetComponent<RectTransform>().sizeDelta = totalContentSize;

        foreach (var row in multiplayerEndRows)
        {
            GameObject rowGo = Instantiate(rowPrefab, transform.position, Quaternion.identity, content);
            MultiplayerEndResultRow endRow = rowGo.GetComponent<MultiplayerEndResultRow>();
            rowGo.SetActive(true);
            endRow.initialize(row);
        }
    }
}
