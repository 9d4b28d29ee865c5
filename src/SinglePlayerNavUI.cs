/*
 * The single-player menu's navigation bar (garage, career, map). Going to another view first
 * closes the pop-up modals that are open, newest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerNavUI : MonoBehaviour
{
    public Button garage;
    public Button career;
    public Button map;

    public void handleCloseModals(Stack<Action> popUpModals)
    {
        garage.onClick.AddListener(() => closeModals(popUpModals));
        career.onClick.AddListener(() => closeModals(popUpModals));
        map.onClick.AddListener(() => closeModals(popUpModals));
    }

    void closeModals(Stack<Action> popUpModals)
    {
        while (popUpModals.Count > 0)
        {
            popUpModals.Pop().Invoke();
        }
    }
}
