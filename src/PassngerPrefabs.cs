using UnityEngine;

[CreateAssetMenu(fileName = "PassngerPrefabs", menuName = "PassngerPrefabs")]
public class PassngerPrefabs : ScriptableObject {
    //These arrays are mapped to PassengerType enum.
    public GameObject[] ragdolls; 
    public GameObject[] idles;
}
