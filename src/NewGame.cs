/*
 * Offers a new game or a resume of the saved one, both by writing the Game selection fields. New
 * game clears the save and picks story mode at Level1 without loading anything itself. Resume
 * restores mode, difficulty and level from the stored integers and loads that level at once.
 */
using UnityEngine;

public class NewGame : UIMenu
{
    public UIButtonWelvitor newGameButton;
    public UIButtonMultiState resumeButton;

	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		if (newGameButton != null) newGameButton.onClicked += OnNewGameButtonClicked;
		if (resumeButton != null)
        {
            resumeButton.onClicked += OnResumeButtonClicked;
            // Resume is clickable only while Game.resumeSavedGame is true, and this is re-checked
            // on every registration.
            resumeButton.disabled = !Game.resumeSavedGame;
        }

	}

	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();
        if (newGameButton != null) newGameButton.onClicked -= OnNewGameButtonClicked;
        if (resumeButton != null) resumeButton.onClicked -= OnResumeButtonClicked;

	}

	void OnNewGameButtonClicked(UIElement button)
	{
        Game.ResetSavedGame();
        Game.selectedMode = Game.Mode.StoryMode;
        Game.selectedLevel = Loader.Level.Level1;
	}

    void OnResumeButtonClicked(UIElement button)
    {
        // The stored values are plain integers cast to the enums, so they must match valid enum
        // values; selectedLevel is set before LoadLevel reads it.
        Game.selectedMode = (Game.Mode)Game.mode;
        Game.selectedDifficulty = (Game.Difficulty)Game.difficulty;
        Game.selectedLevel = ((Loader.Level)Game.level);
        Loader.LoadLevel(Game.selectedLevel);
    }
}
