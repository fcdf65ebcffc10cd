/*
 * Pauses the game on Start and shows the tutorial screen of the InGameUIController found under the
 * object named InGameUI(Clone). The first key press afterwards hides the screen and unpauses.
 */
using UnityEngine;

public class ShowHelpScreen : MonoBehaviour
{
    public InGameUIController uiController;
    bool shown;
	void Start () {
        shown = false;
        // The game is paused even when no UI is found, so the first key press in Update is what
        // unpauses it.
        Game.pause = true;
        GameObject InGame = GameObject.Find("InGameUI(Clone)");
        if (InGame != null)
        {
            uiController = InGame.GetComponentInChildren<InGameUIController>();
            if(uiController != null)
            {
                NGUITools.SetActive(uiController.TutorialScreen, true);
                Game.pause = true;
            }
            else
            {
                Debug.LogWarning(name + " cannot display helpscreen" + "\n" + "uiController is null");
            }
        }
        else
        {
            Debug.LogWarning(name + " cannot display helpscreen" + "\n" + "No UI GameObject was found");
        }
	}

    void Update()
    {
        // Runs once only; with no uiController found there is no screen to hide, but the game still
        // unpauses.
        if (Input.anyKeyDown && !shown)
        {
            if (uiController != null)
            {
                NGUITools.SetActive(uiController.TutorialScreen, false);
            }
            Game.pause = false;
            shown = true;
        }
    }

}
