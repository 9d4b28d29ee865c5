/*
 * The info panel of a map tile in the single-player menu: the map's name and the player's best bus
 * length on it.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerMenuMapOptionInfo : MonoBehaviour
{
    [SerializeField] private Localize mapName;
    [SerializeField] private Text bestLength;

    public void Init(MapNames.Map map, int length)
    {
        mapName.Term = MapNames.Maps.MapToTerm[map];
        bestLength.text = Helpers.TextHelper.addCommas(length);
    }
}
