/*
 * ActionRowButton is a plain record tying one binding to its action, element map, controller map
 * and axis range. KeyBindButton is the clickable view for it: Init shows the label in the enabled
 * look, and Hide swaps to the disabled image and blocks clicks.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActionRowButton
{
    public Rewired.InputAction Action;
    public Rewired.ActionElementMap Element;
    public Rewired.ControllerMap ControllerMap;
    public Rewired.AxisRange Range;
}

public class KeyBindButton : MonoBehaviour
{
   [SerializeField] Button button;
   [SerializeField] TextMeshProUGUI label;
   [SerializeField] CanvasGroup cGroup;
   [SerializeField] Image bgImage;
   [SerializeField] Image disabledImaged;

   public void Init(string bindingLabel = "")
   {
      label.text = bindingLabel;
      Helpers.CanvasGroupHelper.turnOn(this.cGroup);
      this.bgImage.gameObject.SetActive(true);
      this.disabledImaged.gameObject.SetActive(false);
   }

   /// <summary>
   /// AddListener appends, so each call adds another callback instead of replacing the previous
   /// one.
   /// </summary>
   public void AssignOnClick(Action callback)
   {
       button.onClick.AddListener(() => { callback(); });
   }

   /// <summary>
   /// The label and canvas group are left as they are; only the images and interactable flag
   /// change.
   /// </summary>
   public void Hide()
   {
         this.bgImage.gameObject.SetActive(false);
         this.disabledImaged.gameObject.SetActive(true);
         this.button.interactable = false;
   }
}
