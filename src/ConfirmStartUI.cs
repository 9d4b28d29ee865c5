/*
 * A confirm-start dialog whose buttons run onConfirm or onDecline and then hide it. show toggles
 * the canvas group and fires onOpen or onHide, and setMap puts the map name into the localized
 * prompt.
 */
using System;
using Helpers;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConfirmStartUI : MonoBehaviour {
    public Button confirm;
    public Button decline;
    public Action onConfirm = delegate () { };
    public Action onDecline = delegate () { };
    public CanvasGroup group;
    public Action onOpen = delegate () { };
    public Action onHide = delegate () { };

    [SerializeField] private LocalizationParamsManager mapPrompt;
    private EventSystem eventSystem;

    void Start() {
        eventSystem = FindObjectOfType<EventSystem>();

        // Hiding after the callback means onHide fires after onConfirm.
        confirm.onClick.AddListener(
            delegate () {
                onConfirm();
                show(false);
            }
        );

        decline.onClick.AddListener(
            delegate () {
                onDecline();
                show(false);
            }
        );

        // Appended in Start, so opening the dialog moves focus to the confirm button; a later
        // plain assignment to onOpen would discard this.
        onOpen += () => {
            eventSystem.SetSelectedGameObject(confirm.gameObject);
        };
    }

    public void show(bool isShow = true) {
        CanvasGroupHelper.setActive(group, isShow);

        if (isShow) {
            onOpen();
        } else {
            onHide();
        }
    }

    public void setMap(MapNames.Map mapName) {
        mapPrompt.SetParameterValue("MAP_NAME", ("<b>" + mapName.ToString() + "</b>").ToUpper(), true);
    }
}
