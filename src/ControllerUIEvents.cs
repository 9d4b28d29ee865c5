/*
 * Moves controller focus between the pause, game-over, score and leaderboard buttons. Each
 * setSelected method highlights its button and records it as the event system's first selected
 * object, so useFirstSelected can return to it later. Awake finds the ControllerEventSystem, which
 * must happen before Start uses it.
 */
using UnityEngine;
using UnityEngine.UI;


public class ControllerUIEvents : MonoBehaviour
{
    
    public Button resume;
    public Button playAgain;
    public Button quickRestart;
    public Button controlUI;
    public Button gameover;
    public Button sendScore;
    public Button leaderboard;
    public ControllerEventSystem controllerES;

    private void Awake()
    {
        controllerES = FindObjectOfType<ControllerEventSystem>();
    }

    // Start is called before the first frame update
    void Start()
    {
 
        controllerES.setFirstSelected(resume);

        // Replaces any inspector-assigned controlUI with the ControlUI return button; with no
        // ControlUI in the scene this throws.
        controlUI = FindObjectOfType<ControlUI>().returnButton;
        // Clicking the leaderboard button moves focus to the game-over button.
        leaderboard.onClick.AddListener(() => { setSelectedGameover(); });

    }

    //called by events
    public void setSelectedResume()
    {
        resume.Select();
        resume.OnSelect(null);
        controllerES.setFirstSelected(resume);
    }

    public void setSelectedLeaderboard()
    {
        leaderboard.Select();
        leaderboard.OnSelect(null);
        controllerES.setFirstSelected(leaderboard);
    }

    public void setSelectedControlsUI()
    {
        controlUI.Select();
        controlUI.OnSelect(null);
        controllerES.setFirstSelected(controlUI);
    }

    public void setSelectedGameover()
    {

        gameover.Select();
        gameover.OnSelect(null);
        controllerES.setFirstSelected(gameover);
    }

    public void setSelectedSendScore()
    {

        sendScore.Select();
        sendScore.OnSelect(null);
        controllerES.setFirstSelected(sendScore);
    }


    /// <summary>
    /// Unlike the other setters, this only records the first selected object without highlighting
    /// it; without a controller it does nothing.
    /// </summary>
    public void setSelectedPlayAgain()
    {
        //desktop version handles this differently
        if (!Settings.isController())
            return;

        controllerES.setFirstSelected(playAgain);
    }



    public GameObject getCurrent()
    {
        return controllerES.getCurrent();
    }


}
