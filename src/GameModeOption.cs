/*
 * Represents one game mode button. Clicking it highlights the label and calls back with itself,
 * and deactivate restores the label's original color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameModeOption : MonoBehaviour
{
    public Action<GameModeOption> onClickCallback = delegate { };
    public Button button;
    public Image highlight;
    public Color highlightColor;
    public Text gameModeLabel;

    public GameMode mode;
    Color originalColor;
    [SerializeField] private I2.Loc.Localize _localize;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onActivate);
        // The label's starting color is saved here so deactivate can restore it.
        originalColor = gameModeLabel.color;
    }

    public void bootstrap(GameMode mode, Action<GameModeOption> callback)
    {
        this.mode = mode;
        // The callback is added rather than replaced, so each bootstrap call adds another
        // subscriber.
        onClickCallback += callback;
        _localize.Term = GameModeHumanText.GameModeToTerm[mode];
    }

    public void onActivate()
    {
        highlight.enabled = true;
        gameModeLabel.color = highlightColor;
        onClickCallback(this);
    }

    public void deactivate()
    {
        highlight.enabled = false;
        gameModeLabel.color = originalColor;
    }
}
