/*
 * One map tile in the single player scroller. It shows the map image, plus either its info or a
 * locked panel depending on credits, and it forwards clicks with its map to onClickMap. It begins
 * transparent, and show enables its Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SinglePlayerMapOption : MonoBehaviour, ISelectHandler
{
  public GameObject info;
  public Text length;
  public Image mapImage;
  public System.Action<SinglePlayerMapOption> onSelectCallback = (SinglePlayerMapOption mapOption) => { };
  public System.Action<SinglePlayerMapOption> onHoverEnter = (SinglePlayerMapOption mapOption) => { };
  public System.Action<MapNames.Map> onClickMap;
  public GameObject locked;
  public Text creditAmount;

  [SerializeField]
  private SinglePlayerMenuMapOptionInfo mapOptionInfo;
  private Button button;
  public RectTransform rect;
  private MapNames.Map map;
  public CanvasGroup group;
  private Animator animator;

  private void Awake()
  {
    group = GetComponent<CanvasGroup>();
    animator = GetComponent<Animator>();
    rect = GetComponent<RectTransform>();
    button = GetComponent<Button>();
    button.onClick.AddListener(() =>
    {
      // onClickMap has no default, so a subscriber must exist before the tile is clicked;
      // MapScroller attaches one as it builds each tile.
      onClickMap(map);
    });
    group.alpha = 0;
  }

  public void populate(ScenePrefabConfig config, int length, int totalCredits)
  {
    map = config.name;
    mapImage.sprite = config.image;
    bool isUnlocked = config.IsUnlocked(totalCredits);
    info.SetActive(isUnlocked);
    locked.SetActive(!isUnlocked);
    Helpers.CanvasGroupHelper.setActive(group, isUnlocked);
    creditAmount.text = $"{config.credits} SCORE";
    mapOptionInfo.Init(map, length);
  }

  public void show()
  {
    animator.enabled = true;
  }

  public void OnSelect(BaseEventData eventData)
  {
    // Selection is forwarded only with a controller, so selecting with a mouse does not trigger
    // scrolling.
    if (!Settings.isController())
    {
      return;
    }
    onSelectCallback(this);
  }
}
