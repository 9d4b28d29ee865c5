/*
 * The fly-cam overlay (its hints and the screenshot button), shown only while the fly cam is on.
 */
using Helpers;
using UnityEngine;

namespace UI.FlyCamUI
{
    public class FlyCamHUD : MonoBehaviour
    {
        [SerializeField] private CanvasGroup group;

        public void TurnOn(bool isOn)
        {
            CanvasGroupHelper.setActive(group, isOn);
        }
    }
}
