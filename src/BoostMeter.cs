/*
 * Drives a HUD boost bar and a jump cooldown label. The bar and percentage follow updateBoostMeter
 * calls. The jump text shows a countdown, or a localized uppercase label once the cooldown reaches
 * zero, and that label is refreshed in Start and on language changes.
 */
using Helpers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoostMeter : MonoBehaviour {
    public Image boostMeter;
    public Image bg;
    public Text label;
    public Text jumpTimer;
    public CanvasGroup group;
    private string jumpLabel = "";
    private const string jumpLocalizeTerm = "hud_jump";

    void Start() {
        OnChangeTranslation();
    }

    public void setColor(Color color) {
        boostMeter.color = color;
    }

    public void setActive(bool isShow) {
        CanvasGroupHelper.setActive(group, isShow);
    }

    void OnEnable() {
        // Unsubscribed in OnDisable, so language changes made while the meter is disabled are
        // missed until the next change.
        I2.Loc.LocalizationManager.OnLocalizeEvent += OnChangeTranslation;
    }

    void OnDisable() {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= OnChangeTranslation;
    }

    public void updateBoostMeter(float boostAmount) {
        if (boostMeter == null) {
            return;
        }
        // scale the meter down to 65%
        float amount = boostAmount * 0.65f;
        // The step limit of 100 far exceeds the 0 to 1 fill range, so the bar jumps straight to
        // the target: boost 0.5 fills 0.325 and shows "50%".
        boostMeter.fillAmount = Mathf.MoveTowards(boostMeter.fillAmount, amount, 100);

        int percentage = (int)(boostAmount * 100);
        label.text = Mathf.Max(0, percentage) + "%";
    }

    public void updateJumpTimer(float cooldown, bool isInfinite = false) {
        if (isInfinite) {
            jumpTimer.text = "∞";
            return;
        }
        jumpTimer.text = (cooldown <= 0f) ? jumpLabel : TextHelper.floatToTenths(cooldown);
    }

    private void OnChangeTranslation() {
        jumpLabel = I2.Loc.LocalizationManager.GetTranslation(
            jumpLocalizeTerm, true, 0, true, false, null, null, true
        ).ToUpper();
    }

}
