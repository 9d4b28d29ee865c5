/*
 * A garage entry for one bus that shows its name, image and cost, and shows the locked overlay
 * when the player's credits fall short. Selection is reported through onSelectCallback. Choosing
 * by submit or pointer press goes through onChosenCallback, and only for an unlocked bus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SinglePlayerBusOption : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler, IPointerDownHandler
{
  public Text busName;
  public Text credits;
  public Image busImage;
  public GameObject locked;
  private Button button;
  public RectTransform rect;
  public BusNames.BusName bus;
  public Image chosenBorder;
  public System.Action<SinglePlayerBusOption> onSelectCallback = (SinglePlayerBusOption busOption) => { };
  public System.Action<SinglePlayerBusOption> onChosenCallback = (SinglePlayerBusOption busOption) => { };
  public System.Action<BusNames.BusName> onClickBus;
  private int clicks; // number of times this was clicked since it was deselected
  private bool unlocked;

  private void Awake()
  {
    rect = GetComponent<RectTransform>();
    button = GetComponent<Button>();
    button.onClick.AddListener(() =>
    {
      // Only the second and later clicks since the last deselection call onSelectCallback;
      // OnSelect reports the first.
      clicks += 1;
      if (clicks > 1)
      {
        onSelectCallback(this);
      }
    });
  }

  public void populate(string busName, Sprite busImage, BusNames.BusName bus, int busCost, int totalCredits)
  {
    this.bus = bus;
    this.busName.text = busName;
    this.busImage.sprite = busImage;
    credits.text = $"Credits: <b>{busCost}</b>";
    // Equal amounts unlock: a cost of 500 with 500 credits is unlocked.
    unlocked = busCost <= totalCredits;
    locked.SetActive(!unlocked);
  }

  public void OnSelect(BaseEventData eventData)
  {
    onSelectCallback(this);
  }

  public void OnDeselect(BaseEventData eventData)
  {
    clicks = 0;
  }

  public void OnSubmit(BaseEventData eventData)
  {
    if (unlocked)
    {
      onChosenCallback(this);
    }
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    if (unlocked)
    {
      onChosenCallback(this);
    }
  }
}
