/*
 * Builds one clickable option per game mode under this object, keeps one highlighted and reports
 * each choice through onSelectGameMode. Each option gets onClickCallback when it is created, so a
 * click deactivates the other options before the event is raised. Half a second after Start, the
 * first mode, Classic, is activated the same way.
 */
using System;
using UnityEngine;

public class GameModeForm : MonoBehaviour
{
    public Action<GameMode> onSelectGameMode = delegate { };
    public GameObject gameModeOptionPrefab;

    GameModeOption[] options;
    GameMode[] gameModes = new GameMode[] {
        GameMode.Classic,
        GameMode.TimeRace,
        GameMode.Aerial,
        GameMode.Endless
    };

    void Start()
    {
        options = new GameModeOption[gameModes.Length];

        for (int i = 0; i < gameModes.Length; i++)
        {
            GameObject newOption = Instantiate(
                    gameModeOptionPrefab, 
                    Vector3.zero, 
                    Quaternion.identity, 
                    this.transform
            );
            newOption.SetActive(true);
            newOption.name = gameModes[i].ToString();

            GameModeOption script = newOption.GetComponent<GameModeOption>();

            script.bootstrap(gameModes[i], onClickCallback);
            options[i] = script;
        }

        // setInitialMode reads options[0], so it depends on the loop above having filled the
        // array.
        Invoke("setInitialMode", .5f);
    }

    void setInitialMode()
    {
        options[0].onActivate();
    }

    void onClickCallback(GameModeOption option)
    {
        deactivateAllOptionsExceptFor(option);
        onSelectGameMode(option.mode);
    }

    void deactivateAllOptionsExceptFor(GameModeOption activeOption)
    {
        foreach (GameModeOption option in options)
        {
            if(option != activeOption)
            {
                option.deactivate();
            }
        }
    }

}
