using UnityEngine;

/// <summary>
/// The in-game UI that Scenario, Player and the tutorials talk to when Options.UseNGUI is set. It
/// hands each call to the HUD that does the same work on the other branch.
/// </summary>
public class InGameUIController : MonoBehaviour
{
	public GameObject TutorialScreen;

	private int wonScore = -1;

	public void ShowHUD()
	{
		HUDController.current.ShowHud();
	}

	public void HideHUD()
	{
		HUDController.current.HideHud();
	}

	/// <summary>
	/// The win and game-over texts go through OnWin and OnGameOver, so their jingles play as on the
	/// HUD branch; any other text shows large for the given seconds.
	/// </summary>
	public void ShowFadingMessage(string msg, float seconds)
	{
		HUDController hud = HUDController.current;
		hud.centerMsg.uiLargeMsg.lifeTime = seconds;
		if (msg == Language.Get("str_msg_GAME_WIN_MESSAGE"))
		{
			hud.OnWin();
		}
		else if (msg == Language.Get("str_msg_GAME_OVER_MESSAGE"))
		{
			hud.OnGameOver();
		}
		else
		{
			hud.ShowString(msg, true);
		}
	}

	/// <summary>
	/// Only a won level records its score, once the win screen has compared it with the stored best;
	/// Highscores keeps it only when it beats that best.
	/// </summary>
	public void SaveScores(int score, bool win)
	{
		if (win)
		{
			wonScore = score;
		}
	}

	/// <summary>
	/// The win screen stores the level's stars as it shows (after the unlock popup, if any); then
	/// the score is saved and the next level, or chapter, opens.
	/// </summary>
	void Update()
	{
		if (wonScore >= 0 && HUDController.current.gameWinMenu.show)
		{
			Loader.Level level = (Loader.Level)Application.loadedLevel;
			Highscores.UpdateLevelHighscore(level, wonScore, string.Empty);
			Loader.UnlockNextLevel(level);
			wonScore = -1;
		}
	}

	public void ShowLevelEndScreen(bool win)
	{
		if (win)
		{
			HUDController.current.ShowGameWinMenu(true);
		}
		else
		{
			HUDController.current.ShowGameOverMenu();
		}
	}

	public void OnSpawnKraken()
	{
		HUDController.current.OnSpawnKraken();
	}

	public void RotateWeapons()
	{
		HUDController.current.specialWeapons.RotateWeapons();
	}

	/// <summary>
	/// slot is 1 to 4, a button of the shown bank: a bought weapon fires, an unbought one opens the
	/// shop.
	/// </summary>
	public void SpecialWeaponButtonPressed(int slot)
	{
		HUDController.current.specialWeapons.PushSpecialWeaponButton(slot - 1);
	}
}
