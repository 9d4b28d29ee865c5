/*
 * Marks a drop-off zone. On wake it moves to the DropOff layer, falls back to a default
 * localization term when none is set and stores the translated name. On start it points its
 * world-space labels at the same term. A collider on the Player layer entering the trigger invokes
 * onEnterCallback with that collider's root object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DropOff : MonoBehaviour
{
    public string dropOffName;
    public int id;
    public string dropOffTerm;
    private const string DefaultTerm = "drop_off_default";
    [SerializeField]
    private I2.Loc.Localize[] worldSpaceDisplays;

	public System.Action<DropOff, GameObject> onEnterCallback = (DropOff dropOff, GameObject go) => {};

    void Awake(){
        gameObject.layer = LayerMask.NameToLayer("DropOff");
        dropOffTerm = (dropOffTerm == "") ? DefaultTerm : dropOffTerm;
        dropOffName = I2.Loc.LocalizationManager.GetTranslation(dropOffTerm);
    }

    void Start(){
        foreach (I2.Loc.Localize display in worldSpaceDisplays) {
            display.Term = dropOffTerm;
        }
    }

	private void OnTriggerEnter(Collider other){
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			// Passing the root hands the callback the whole player object rather than the child
			// collider that touched the trigger.
			onEnterCallback (this, other.transform.root.gameObject);
		}
	}
}
