/*
 * Wraps the EventSystem on the same object for controller menu navigation. It is reached through
 * the static controllerES, which Awake sets, so the most recently awoken instance wins. Callers
 * register a button with setFirstSelected and later return focus to it with useFirstSelected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControllerEventSystem : MonoBehaviour
{
    public EventSystem eventSystem;
    public bool isControllerDebug;
    public GameObject currentSelectedGameObject;

    public static ControllerEventSystem controllerES; //singleton. hold it wherever you need 

    private void Awake()
    {
        controllerES = this;
        eventSystem = GetComponent<EventSystem>();
    }

    //debugging purposes
    private void Update()
    {
        // Mirrors the selection and controller state into inspector-visible fields every frame;
        // nothing in this class reads them back.
        currentSelectedGameObject = eventSystem.currentSelectedGameObject;
        isControllerDebug = Settings.isController();
    }

    //calls it with first selected game object
    public void useFirstSelected()
    {
        if (eventSystem.firstSelectedGameObject == null)
            return;

        eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);

        Button button = null;

        if (eventSystem.firstSelectedGameObject)
        {
            button = eventSystem.firstSelectedGameObject.GetComponent<Button>();
        }

        if (button)
        {
            // Select plus OnSelect(null) puts the button into its selected visual state directly,
            // on top of the event system's own record of the selection.
            button.Select();
            button.OnSelect(null);
        }
    }




    //use this first before calling generic accessors
    public void setFirstSelected(Button button)
    {
        if (button != null)
        {
            eventSystem.firstSelectedGameObject = button.gameObject;
            button.Select();
            button.OnSelect(null);
        }
    }

    //sets current selected button
    public void setCurrentSelected(GameObject go)
    {
        if (go)
        {
            eventSystem.SetSelectedGameObject(go);
        }
    }

    public GameObject getCurrent()
    {
        return eventSystem.currentSelectedGameObject;
    }


}
